// Stand-in for PixelPerfectCamera, the global-namespace camera component of Unity's "Pixel Perfect"
// sample (not UnityEngine.U2D.PixelPerfectCamera); not the real script. It holds only the settings
// that PixelSnap reads, as a scene would set them.
using UnityEngine;

public class PixelPerfectCamera : MonoBehaviour
{
	/// <summary>Snap sprites to the asset pixel grid rather than the screen's.</summary>
	public bool retroSnap;

	/// <summary>Pixels per world unit of the art; 100 is Unity's default for sprites.</summary>
	public float assetsPixelsPerUnit = 100f;
}
