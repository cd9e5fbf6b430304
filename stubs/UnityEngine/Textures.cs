// Stand-in for the Unity engine (not the real engine): textures and text assets. Texture2D keeps its
// pixels as Color32, bottom row first as in Unity, and encodes and decodes JPEG and PNG through
// StbImageWriteSharp and StbImageSharp. Nothing is rendered: a RenderTexture holds no pixels, so
// ReadPixels reads blank ones, and Graphics.Blit copies nothing. Also Sprite, TextAsset and enums.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		Color32[] pixels;

		public Texture2D(int width, int height) { size(width, height); }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		void size(int w, int h)
		{
			width = w;
			height = h;
			pixels = new Color32[w * h];
		}

		public Color32[] GetPixels32() => (Color32[])pixels.Clone();

		public void SetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length < pixels.Length)
				throw new ArgumentException("SetPixels32 needs " + pixels.Length + " pixels for a " + width + "x" + height + " texture.");
			Array.Copy(colors, pixels, pixels.Length);
		}

		public void Apply() { }

		// The new size has undefined content in Unity; here it is blank.
		public bool Resize(int width, int height)
		{
			size(width, height);
			return true;
		}

		// Reads the rectangle of RenderTexture.active into this texture at destX, destY. Nothing is
		// rendered here, so the pixels read are blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) {
					int px = destX + x, py = destY + y;
					if (px >= 0 && py >= 0 && px < width && py < height) pixels[py * width + px] = new Color32(0, 0, 0, 0);
				}
		}

		public byte[] EncodeToJPG(int quality)
		{
			if (width == 0 || height == 0) return new byte[0];
			var rgb = new byte[width * height * 3];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					Color32 c = pixels[(height - 1 - y) * width + x];	// image rows run top down
					int i = (y * width + x) * 3;
					rgb[i] = c.r; rgb[i + 1] = c.g; rgb[i + 2] = c.b;
				}
			using (var stream = new MemoryStream()) {
				new ImageWriter().WriteJpg(rgb, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream, Math.Clamp(quality, 1, 100));
				return stream.ToArray();
			}
		}

		// Replaces size and pixels with the decoded PNG or JPEG; false (and unchanged) if it is not one.
		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try {
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			} catch (Exception) {
				return false;
			}
			if (image == null) return false;
			size(image.Width, image.Height);
			byte[] d = image.Data;
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					int i = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color32(d[i], d[i + 1], d[i + 2], d[i + 3]);
				}
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public static RenderTexture active { get; set; }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public sealed class Sprite : Object
	{
		Sprite() { }

		// pivot is given relative to the rect (0..1); the property answers it in pixels.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite {
				texture = texture,
				pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
				pixelsPerUnit = pixelsPerUnit,
			};

		public Texture2D texture { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
	}

	public class TextAsset : Object
	{
		readonly string content;

		internal TextAsset(string text) { content = text; }

		public string text => content;
	}

	public enum TextureFormat
	{
		DXT1 = 10,
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
	}
}
