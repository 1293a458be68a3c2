using UnityEngine;

/// <summary>
/// Drawing helpers for the HUD and the menus. Positions and sizes are in the units of a 1024x768
/// design canvas that GetMatrix scales onto the screen; textures are drawn at their own size times
/// the given scale.
/// </summary>
public static class MWGUI {
	public const float DesignWidth=1024;
	public const float DesignHeight=768;

	/// <summary>
	/// Uniform scale that fits the design canvas on the screen, with no offset: 1 at 1024x768, 1.40625
	/// at 1920x1080 (the canvas is then 1365 units wide).
	/// </summary>
	public static Matrix4x4 GetMatrix() {
		float scale=Mathf.Min(Screen.width/DesignWidth, Screen.height/DesignHeight);
		return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scale, scale, 1));
	}

	public static void DrawTexture(float x, float y, float scale, Texture texture) {
		if(texture==null) return;
		GUI.DrawTexture(new Rect(x, y, texture.width*scale, texture.height*scale), texture);
	}

	/// <summary>
	/// The empty texture (if any) over the whole bar, then the full texture cut to value/max by a
	/// clipping group. The bar is width wide when given, else as wide as the scaled texture.
	/// </summary>
	public static void DrawProgressBar(float x, float y, float scale, float value, float max, Texture empty, Texture full, float width=0) {
		Texture shape=full!=null ? full : empty;
		if(shape==null) return;
		float w=width>0 ? width : shape.width*scale;
		float h=shape.height*scale;
		if(empty!=null) GUI.DrawTexture(new Rect(x, y, w, h), empty);
		float fill=max>0 ? Mathf.Clamp01(value/max) : 0;
		if(full==null || fill<=0) return;
		GUI.BeginGroup(new Rect(x, y, w*fill, h));
		GUI.DrawTexture(new Rect(0, 0, w, h), full);
		GUI.EndGroup();
	}

	/// <summary>
	/// Opens a group the size of the scaled background (the whole design canvas without one) and
	/// draws the background in it. Close it with EndGroup.
	/// </summary>
	public static void BeginGroup(float x, float y, float scale, Texture2D background) {
		float w=background!=null ? background.width*scale : DesignWidth;
		float h=background!=null ? background.height*scale : DesignHeight;
		GUI.BeginGroup(new Rect(x, y, w, h));
		if(background!=null) GUI.DrawTexture(new Rect(0, 0, w, h), background);
	}

	/// <summary>BeginGroup centred on the design canvas.</summary>
	public static void BeginGroupCenter(float scale, Texture2D background) {
		float w=background!=null ? background.width*scale : 0;
		float h=background!=null ? background.height*scale : 0;
		BeginGroup((DesignWidth-w)/2, (DesignHeight-h)/2, scale, background);
	}

	public static void EndGroup() {
		GUI.EndGroup();
	}

	/// <summary>
	/// A button the size of the style's scaled normal background. It is registered with focusControl
	/// under name; the focused button shows its hover look and is also pressed by Return or keypad
	/// Enter while focusControl is enabled. True when clicked or so confirmed this frame.
	/// </summary>
	public static bool Button(string name, FocusControl focusControl, float x, float y, float scale, string text, GUIStyle style) {
		Rect rect=StyleRect(x, y, scale, style);
		bool focused=false;
		if(focusControl!=null) {
			Vector2 mouse=GUIUtility.ScreenToGUIPoint(new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y));
			focusControl.Register(name, rect.Contains(mouse));
			focused=focusControl.IsFocused(name);
		}
		GUIStyle look=style;
		if(focused && style!=null && style.hover.background!=null) {
			look=new GUIStyle(style);
			look.normal.background=style.hover.background;
		}
		bool clicked=GUI.Button(rect, text, look);
		bool confirmed=focused && focusControl.enabled && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter));
		return clicked || confirmed;
	}

	/// <summary>A box the size of the style's scaled normal background.</summary>
	public static void Box(float x, float y, float scale, string text, GUIStyle style) {
		GUI.Box(StyleRect(x, y, scale, style), text, style);
	}

	private static Rect StyleRect(float x, float y, float scale, GUIStyle style) {
		Texture2D background=style!=null ? style.normal.background : null;
		if(background==null) return new Rect(x, y, 0, 0);
		return new Rect(x, y, background.width*scale, background.height*scale);
	}
}
