// Stand-in for part of the Unity engine: renderers, materials and shaders, kept plain. Nothing is
// drawn; a renderer keeps its enabled flag, sorting layer and order (and a sprite renderer its
// sprite and colour) and answers its bounds from its transform; a material keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		// The world box around what is drawn; a renderer with nothing to draw is a point at its
		// transform's position.
		public Bounds bounds => worldBounds();

		protected virtual Bounds worldBounds() => new Bounds(transform.position, Vector3.zero);
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		// The sprite's rectangle (its texture's pixels over pixelsPerUnit, placed by its pivot)
		// through the transform. Sprites are made from whole textures (Sprite.Create's only callers
		// pass the full texture rect), so the texture size is the sprite's size.
		protected override Bounds worldBounds()
		{
			if (sprite == null || sprite.texture == null || sprite.pixelsPerUnit == 0f) return base.worldBounds();
			float ppu = sprite.pixelsPerUnit;
			Vector2 half = new Vector2(sprite.texture.width / ppu / 2f, sprite.texture.height / ppu / 2f);
			Vector2 center = half - sprite.pivot / ppu;
			return Bounds.around(transform, center, half);
		}
	}

	public class MeshRenderer : Renderer { }

	public sealed class TrailRenderer : Renderer
	{
		// Removes the trail drawn so far; none is drawn here.
		public void Clear() { }
	}

	public sealed class Shader : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader) { }

		// A value never set answers 0. Ints are kept as floats, as Unity does.
		public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;
		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetInt(string name, int value) { floats[name] = value; }
		public void SetColor(string name, Color color) { colors[name] = color; }
	}
}
