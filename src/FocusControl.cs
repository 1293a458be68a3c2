using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keyboard focus for the menu buttons drawn with MWGUI.Button. Initialize names the buttons the
/// up and down arrow keys walk through (wrapping, skipping buttons not drawn in the last pass) and
/// the one focused first; the mouse moving onto a button focuses it too. Navigation runs in Update,
/// so disabling the component stops it (MWGUI.Button also ignores Return then).
/// </summary>
[Serializable]
public class FocusControl : MonoBehaviour {
	private string[] names=new string[0];
	private string focused=String.Empty;
	// Buttons drawn in the current (or, between passes, the last) GUI pass.
	private List<string> drawn=new List<string>();
	private string mouseOver=String.Empty;
	private string lastMouseOver=String.Empty;

	/// <summary>An empty or unknown focused name leaves no button focused until an arrow key is pressed.</summary>
	public virtual void Initialize(string[] names, string focused) {
		this.names=names!=null ? names : new string[0];
		this.focused=focused!=null ? focused : String.Empty;
	}

	/// <summary>Starts a GUI pass; the buttons drawn in it register again.</summary>
	public virtual void Reset() {
		drawn.Clear();
		lastMouseOver=mouseOver;
		mouseOver=String.Empty;
	}

	/// <summary>True when the mouse is over a button that it was not over in the last pass.</summary>
	public virtual bool MouseOverChanged() {
		return mouseOver.Length>0 && mouseOver!=lastMouseOver;
	}

	/// <summary>Called by MWGUI.Button for every button it draws.</summary>
	public virtual void Register(string name, bool underMouse) {
		drawn.Add(name);
		if(!underMouse) return;
		if(name!=lastMouseOver && Array.IndexOf(names, name)>=0) focused=name;
		mouseOver=name;
	}

	public virtual bool IsFocused(string name) {
		return focused.Length>0 && focused==name;
	}

	public virtual string GetFocused() {
		return focused;
	}

	public virtual void Update() {
		int step=Input.GetKeyDown(KeyCode.DownArrow) ? 1 : (Input.GetKeyDown(KeyCode.UpArrow) ? -1 : 0);
		int n=names.Length;
		if(step==0 || n==0) return;
		int i=Array.IndexOf(names, focused);
		// With nothing focused, down starts at the first name and up at the last.
		if(i<0) i=step>0 ? -1 : n;
		for(int k=1; k<=n; k++) {
			string candidate=names[((i+step*k)%n+n)%n];
			if(drawn.Count==0 || drawn.Contains(candidate)) {
				focused=candidate;
				return;
			}
		}
	}
}
