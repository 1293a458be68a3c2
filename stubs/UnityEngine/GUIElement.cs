// Stand-in for UnityEngine's GUIElement, GUIText and GUITexture (the Unity engine is not available
// here): screen-space text and images placed by their transform, as in Unity 3; nothing is rendered.

namespace UnityEngine {
	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement {
		public string text;
		Material fontMaterial;
		/// <summary>The text's material, made on first use as in Unity.</summary>
		public Material material { get { if (fontMaterial == null) fontMaterial = new Material(); return fontMaterial; } set { fontMaterial = value; } }
	}

	public class GUITexture : GUIElement {
		/// <summary>Pixel offsets and size added to the rect the transform gives.</summary>
		public Rect pixelInset;

		/// <summary>True when the screen point (pixels, y up) lies inside the texture: transform.position
		/// (viewport 0..1) is its centre, localScale its size as a fraction of the screen, pixelInset added.</summary>
		public bool HitTest(Vector3 screenPosition) {
			Vector3 p = transform.position, s = transform.localScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			float x = p.x * Screen.width - w / 2 + pixelInset.x, y = p.y * Screen.height - h / 2 + pixelInset.y;
			w += pixelInset.width;
			h += pixelInset.height;
			return screenPosition.x >= x && screenPosition.x < x + w && screenPosition.y >= y && screenPosition.y < y + h;
		}
	}
}
