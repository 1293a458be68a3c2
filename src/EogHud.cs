/*
 * Overlays blackTexture at 50% alpha on each GUI pass. Sector 1 covers the left half of the
 * screen, sector 2 the right half, and any other value, including the default 0, covers the whole
 * screen.
 */
using UnityEngine;

[System.Serializable]
public class EogHud : MonoBehaviour, IGUISplitScreen {
   public Texture	blackTexture;
   private int sector;

    public void OnGUI()
    {
       GUI.color=new Color(1,1,1,0.5f);
       if(sector == 1)
       {
            GUI.DrawTexture(new Rect(0,0,Screen.width * (1/2f),Screen.height),blackTexture);
       }
       else if(sector == 2)
       {
         GUI.DrawTexture(new Rect(Screen.width * (1/2f),0,Screen.width * (1/2f),Screen.height),blackTexture);
       }
       else
       {
            GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),blackTexture);
       }
    }

    public void PlaceToScreenSector(int sector)
	{
	   this.sector=sector;
	}
}
