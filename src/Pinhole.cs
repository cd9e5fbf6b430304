/*
 * A full-screen transition: OnRenderImage draws the camera image through a material whose "_Step"
 * value is tweened. closePinhole animates _Step from 0 to 1 over DurationEnter, and openPinhole
 * from 1 to 0 over DurationExit. Both use an ease-out cubic curve, and setMaskValue writes each
 * frame's value. The instance, material and callback are static, so there is one active Pinhole,
 * and Awake must run before either static call.
 */
using UnityEngine;
public class Pinhole : MonoBehaviour
{
    public static Pinhole instance;
    public static Callback callback;

    public delegate void Callback();

    static float step;
    static Material material;

    [Range(2, 128)]
    public int Blinds = 16;

    public Shader shader;

    public float DurationEnter = 0.3f;
    public float DurationExit = 0.3f;
    public Color BackgroundColor = Color.black;
    public bool autoClose = true;

    void Awake()
    {
        // The component starts disabled until a transition enables it. With autoClose, the screen
        // closes at once with no callback.
        material = new Material(shader);
        material.SetColor("_BackgroundColor", BackgroundColor);
        material.SetInt("_Blinds", Blinds);

        instance = this;
        instance.enabled = false;

        if(autoClose) {
            closePinhole(null);
        }
    }

    void OnRenderImage(RenderTexture sourceRenderTexture, RenderTexture destinationRenderTexture)
    {
        sourceRenderTexture.wrapMode = TextureWrapMode.Repeat; 
        Graphics.Blit(sourceRenderTexture, destinationRenderTexture, material);
    }

    public static void closePinhole(Callback cb)
    {
        instance.enabled = true;
        // The completion lambda reads this static field, so it runs whichever callback was stored
        // last.
        callback = cb;
        step = material.GetFloat("_Step");
        material.SetFloat("_Step", 0f);
        LeanTween.value(instance.gameObject, 0f, 1f, instance.DurationEnter).setEase(LeanTweenType.easeOutCubic).setOnUpdate(setMaskValue).setOnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }

    public static void openPinhole(Callback cb)
    {
        instance.enabled = true;
        callback = cb;
        step = material.GetFloat("_Step");
        material.SetFloat("_Step", 1f);
        LeanTween.value(instance.gameObject, 1f, 0f, instance.DurationExit).setEase(LeanTweenType.easeOutCubic).setOnUpdate(setMaskValue).setOnComplete(() =>
        {
            if (callback != null)
            {
                callback();
                // After opening, rendering through the material stops once the callback has run.
                instance.enabled = false;
            }
        });
    }

    public static void setMaskValue(float val)
    {
        material.SetFloat("_Step", val);
    }
}
