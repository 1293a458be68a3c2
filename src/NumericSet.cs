using UnityEngine;

/// <summary>
/// Draws a number with digit textures. Its owner sets position, scale and displayedNumber and calls
/// Paint from its own OnGUI, so the digits follow the current GUI matrix and group; the set draws
/// nothing by itself.
/// </summary>
[System.Serializable]
public class NumericSet : MonoBehaviour {
	public Vector2 position;
	public float scale=1;
	public string displayedNumber="";
	// Textures of the digits 0 to 9, in that order.
	public Texture[] digits=new Texture[10];
	public Texture minusSign;
	// Advance from one character to the next before scaling; 0 advances by each texture's width.
	public int numberWidth;

	public virtual void SetNumberWidth(int width) {
		numberWidth=width;
	}

	/// <summary>Characters other than digits and '-' are skipped.</summary>
	public virtual void Paint() {
		if(displayedNumber==null) return;
		float x=position.x;
		foreach(char c in displayedNumber) {
			Texture texture=null;
			if(c>='0' && c<='9' && c-'0'<digits.Length) texture=digits[c-'0'];
			else if(c=='-') texture=minusSign;
			MWGUI.DrawTexture(x, position.y, scale, texture);
			x+=(numberWidth>0 ? numberWidth : (texture!=null ? texture.width : 0))*scale;
		}
	}
}
