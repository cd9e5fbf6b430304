/*
 * Parents a particle effect under a transform at a local position and plays it. If autoDestroy is
 * set, it destroys the effect after the system's duration through LeanTween; otherwise deleteItem
 * must be called.
 */
using UnityEngine;

public class DisposableParticle : MonoBehaviour
{
    public void init(Vector3 position, Transform parentTransform, bool autoDestroy)
    {
        transform.SetParent(parentTransform);
        transform.localPosition = position;
        ParticleSystem particles = transform.GetComponent<ParticleSystem>();
        particles.Play();
        if (autoDestroy)
        {
            LeanTween.delayedCall(particles.duration, deleteItem);
        }
    }

    public void deleteItem()
    {
        Destroy(this.gameObject);
    }
}
