// Stand-in for part of the Unity engine: the Color (floats 0..1) and Color32 (bytes 0..255)
// value types and the implicit conversions between them, computed for real.
namespace UnityEngine
{
	public struct Color
	{
		internal float r;
		internal float g;
		internal float b;
		public float a;

		internal Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		internal static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f, 1f);
		public static Color red => new Color(1f, 0f, 0f, 1f);
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		internal byte a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);

		public static implicit operator Color32(Color c) =>
			new Color32(toByte(c.r), toByte(c.g), toByte(c.b), toByte(c.a));

		static byte toByte(float f) => (byte)Mathf.Round(Mathf.Clamp01(f) * 255f);
	}
}
