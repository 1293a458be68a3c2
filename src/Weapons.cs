/*
 * Draws one ship's weapon panel on each OnGUI call. The panel holds a row of five weapon slots
 * showing owned, usable and selected state, and a large picture and level bar for the selected
 * weapon. It also shows that weapon's ammo count or an energy icon, an engine level bar, and a
 * teleport icon when the gSpecItem text is set. Start gathers the ship's Ship and T_Weaponry
 * components and creates the number displays, so it must run before OnGUI. PlaceToScreenSector(2)
 * moves the panel to the right half of the screen on the next draw.
 */
using UnityEngine;
using System.Collections.Generic;

/* Weapons HUD component */
[System.Serializable]
public class Weapons : MonoBehaviour, IGUISplitScreen
{
  public Texture gatlingActive, gatlingEnabled, gatlingDisabled;
  public Texture rocketActive, rocketEnabled, rocketDisabled;
  public Texture mineActive, mineEnabled, mineDisabled;
  public Texture laserActive, laserEnabled, laserDisabled;
  public Texture plasmaActive, plasmaEnabled, plasmaDisabled;
  public Texture gatlingPicture, rocketPicture, minePicture, laserPicture, plasmaPicture;
  public Texture2D weaponLevel;
  public Texture2D upgradeBar, speedUpgradeBar;
  public Texture specialItemTeleport;
  public float scale= 0.4f;
  public float positionX= 10;
  public float positionY= 10;
  public GameObject numericSetAmmo, numericSetAmmoGlow;
  private NumericSet numericSetEntityAmmo, numericSetEntityAmmoGlow;
  private NumericSet numericSetGatling, numericSetRocket, numericSetMine, numericSetLaser, numericSetPlasma;
  public Texture depletesEnergy;
  private T_Weaponry weaponry;
  private GUIText pg_SpecItem;
  public Texture2D speedLevelBackground;
  public Texture2D speedLevelPiece, speedLevelPieceTail;
  private float defaultEngine;

	public Ship entity;
	private int sector= 0;
	
	public virtual void Start ()
	{
    entity= transform.GetComponent<Ship>();
    weaponry= gameObject.GetComponent<T_Weaponry>();
    pg_SpecItem= GameObject.Find("gSpecItem").GetComponent<GUIText>();
    numericSetEntityAmmo= (Instantiate(numericSetAmmo, transform.position, Quaternion.identity) as GameObject).transform.GetComponent<NumericSet>();
    numericSetEntityAmmoGlow= (Instantiate(numericSetAmmoGlow, transform.position, Quaternion.identity) as GameObject).transform.GetComponent<NumericSet>();
    
    numericSetGatling = (Instantiate(numericSetAmmo, transform.position, Quaternion.identity) as GameObject).transform.GetComponent<NumericSet>();
    numericSetRocket = (Instantiate(numericSetAmmo, transform.position, Quaternion.identity) as GameObject).transform.GetComponent<NumericSet>();
    numericSetMine= (Instantiate(numericSetAmmo, transform.position, Quaternion.identity) as GameObject).transform.GetComponent<NumericSet>();
    numericSetLaser= (Instantiate(numericSetAmmo, transform.position, Quaternion.identity) as GameObject).transform.GetComponent<NumericSet>();
    numericSetPlasma= (Instantiate(numericSetAmmo, transform.position, Quaternion.identity) as GameObject).transform.GetComponent<NumericSet>();
    
    defaultEngine= entity.s_force;
    // Scale is reduced once here, so an inspector value of 0.4 draws at 0.35.
    scale -= 0.05f;
	}
	
	public virtual void OnGUI ()
	{
    if(!weaponry) throw new UnityException("HUD weapons script isn't attached to ship's entity weaponry");
    
    GUI.matrix= MWGUI.GetMatrix();
    
    //it is in the right angular sector of the screen
    if (sector == 2)
    {
    	// The shift is applied once: setting sector to -1 stops later frames from adding half the
    	// width again. Another PlaceToScreenSector(2) call adds it a second time.
    	positionX+= GUIUtility.ScreenToGUIPoint(new Vector2(Screen.width/2f, Screen.height/2f)).x;
    	sector= -1;
    }
    
    //positions
  	var h= positionY + scale * gatlingPicture.height + scale * speedLevelBackground.height + scale * 25;
    // The slot row sits below the weapon picture and the speed background, plus 25 scaled pixels.
    // The first slot starts 37.5 scaled pixels right of the panel edge.
    var x= positionX + scale * 37.5f;
	// Weapon selection bar
    var slotOffsetX= -scale * 18;

    // Each slot draws the disabled texture when the weapon is missing or unusable, and the enabled
    // one otherwise. When it is the current weapon, the active texture is drawn on top.
    if (!weaponry.haveGatling)
      MWGUI.DrawTexture(x, h, scale, gatlingDisabled);
    else
    {
      if (weaponry.ammo["gatling"] <= 0)
        MWGUI.DrawTexture(x, h, scale, gatlingDisabled);
      else
        MWGUI.DrawTexture(x, h, scale, gatlingEnabled);
      if( weaponry.GetCurrentWeapon() == "gatling")
      {
        MWGUI.DrawTexture(x, h, scale, gatlingActive);
        MWGUI.DrawTexture(positionX, positionY, scale, gatlingPicture);
        DrawWeaponLevel(weaponry.GetGatlingLevel() + 1);
      }
    }
    // Each next slot starts one scaled icon width on, minus 18 scaled pixels, so neighbouring
    // icons overlap. Example: with scale 0.35 and 100-pixel icons, the step is 35 - 6.3 = 28.7.
    var x2 = x + scale * gatlingDisabled.width + slotOffsetX;
    if (!weaponry.haveRocket)
      MWGUI.DrawTexture(x2, h, scale, rocketDisabled);
    else
    {
      if (weaponry.ammo["rocket"] <= 0)
        MWGUI.DrawTexture(x2, h, scale, rocketDisabled);
      else
        MWGUI.DrawTexture(x2, h, scale, rocketEnabled);
      if( weaponry.GetCurrentWeapon() == "rocket")
      {
        MWGUI.DrawTexture(x2, h, scale, rocketActive);
        MWGUI.DrawTexture(positionX, positionY, scale, rocketPicture);
        DrawWeaponLevel(weaponry.GetRocketLevel() + 1);
      }
    }
    var x3 = x2 + scale * rocketDisabled.width + slotOffsetX;
    if (!weaponry.haveMine)
      MWGUI.DrawTexture(x3, h, scale, mineDisabled);
    else
    {
      if (weaponry.ammo["mine"] <= 0)
        MWGUI.DrawTexture(x3, h, scale, mineDisabled);
      else
        MWGUI.DrawTexture(x3, h, scale, mineEnabled);
      if( weaponry.GetCurrentWeapon() == "mine")
      {
        MWGUI.DrawTexture(positionX, positionY, scale, minePicture);
        DrawWeaponLevel(weaponry.GetMineLevel() + 1);
        MWGUI.DrawTexture(x3, h, scale, mineActive);
      }
    }
    var x4 = x3 + scale * mineDisabled.width + slotOffsetX;
    if (!weaponry.haveLaser)
      MWGUI.DrawTexture(x4, h, scale, laserDisabled);
    else
    {
      // Laser and plasma are judged by ship energy instead of ammo, with thresholds of 2000 and
      // 250 respectively.
      if (weaponry.sEntity.energy < 2000)
        MWGUI.DrawTexture(x4, h, scale, laserDisabled);
      else
        MWGUI.DrawTexture(x4, h, scale, laserEnabled);
      if( weaponry.GetCurrentWeapon() == "laser")
      {
        MWGUI.DrawTexture(x4, h, scale, laserActive);
        MWGUI.DrawTexture(positionX, positionY, scale, laserPicture);
        DrawWeaponLevel(weaponry.GetLaserLevel() + 1);
      }
    }
   	var x5 = x4 + scale * laserDisabled.width + slotOffsetX;
    if (!weaponry.havePlasma)
      MWGUI.DrawTexture(x5, h, scale, plasmaDisabled);
    else
    {
      if (weaponry.sEntity.energy < 250)
        MWGUI.DrawTexture(x5, h, scale, plasmaDisabled);
      else
        MWGUI.DrawTexture(x5, h, scale, plasmaEnabled);
      if( weaponry.GetCurrentWeapon() == "plasma")
      {
        MWGUI.DrawTexture(x5, h, scale, plasmaActive);
        MWGUI.DrawTexture(positionX, positionY, scale, plasmaPicture);
        DrawWeaponLevel(weaponry.GetPlasmaLevel() + 1);
      }
    }
    
    // Ammo numbers show for every weapon except laser and plasma, which get the depletesEnergy
    // icon instead. The gatling count shifts 40 scaled pixels right.
    if (!new List<string>(new string[] {"laser", "plasma"}).Contains(weaponry.GetCurrentWeapon()))
    {
      var ammoOffsetX= 0f;
      if (weaponry.GetCurrentWeapon() == "gatling")
        ammoOffsetX= scale * 40;
      numericSetEntityAmmo.scale= scale * 0.5f;
      numericSetEntityAmmo.position.x = positionX + 125 * scale + ammoOffsetX;
      numericSetEntityAmmo.position.y = positionY + 75 * scale;
      numericSetEntityAmmo.displayedNumber= weaponry.GetAmmoText() + ""; 
      
      numericSetEntityAmmoGlow.scale= scale * 0.5f;
      numericSetEntityAmmoGlow.position.x = positionX + 125 * scale + ammoOffsetX;
      numericSetEntityAmmoGlow.position.y = positionY + 75 * scale;
      numericSetEntityAmmoGlow.displayedNumber= weaponry.GetAmmoText() + ""; 
  
      // The glow copy is painted first so the plain digits land on top of it.
      numericSetEntityAmmoGlow.Paint();
      numericSetEntityAmmo.Paint();
      
    }
    else
      MWGUI.DrawTexture(positionX + 100 * scale, positionY + 75 * scale, scale * 0.7f, depletesEnergy);
    
    DrawSpeed(entity.GetEngineLevel());
    
    // Any non-empty text in the gSpecItem label shows the teleport icon under the slot row.
    if(!string.IsNullOrEmpty(pg_SpecItem.text))
      MWGUI.DrawTexture(positionX, h + scale * gatlingDisabled.height, scale, specialItemTeleport);
  }
	
	/// <summary>
	/// level / 9 sets the filled share, so level 3 shows a third of the bar. The texture
	/// coordinates crop speedUpgradeBar to that share instead of squeezing the whole image into a
	/// shorter rect.
	/// </summary>
	public virtual void DrawSpeed(int level)
	{
    var offset= new Vector2(20*scale, 385*scale);
    MWGUI.DrawTexture(positionX + offset.x, positionY + offset.y, scale * 2f, speedLevelBackground);
    var amount= 1f * level / 9;
    GUI.DrawTextureWithTexCoords(new Rect(positionX + 43, positionY + 128 , (speedUpgradeBar.width * scale * amount) * 2f, speedUpgradeBar.height * scale * 2), speedUpgradeBar, new Rect(0, 0, amount, 1.0f));

	}
	
	public virtual void PlaceToScreenSector(int sector)
	{
		this.sector= sector;
	}
	
	/// <summary>
	/// Fills a vertical bar from its bottom edge: the rect starts lower by the unfilled share of
	/// the height. Callers pass the weapon level plus one, so level 2 gives 3/9 and the bar begins
	/// two thirds of the way down.
	/// </summary>
	private void DrawWeaponLevel (int level)
	{
    var amount= 1f * level / 9;
		GUI.DrawTextureWithTexCoords(new Rect(positionX + 107, positionY
 		+  24 + upgradeBar.height* scale* (1f - amount), upgradeBar.width *scale, upgradeBar.height * scale * amount), upgradeBar , new Rect(0, 0, 1.0f, amount));
	}
}
