/*
 * Draws one ship's heads-up display on each GUI pass. This covers the energy, structure and shield
 * bars with level strips and numeric labels, an XP and rank panel with a rank-up banner, and timed
 * overlays for ion storms, the match goal, cooperative controls help and the respawn countdown.
 * Start must run first: it finds the Ship on the same GameObject, clones the NumericSet prefabs
 * and loads the textures whose widths OnGUI reads. PlaceToScreenSector records the screen region,
 * and the next OnGUI turns it into x positions once. All drawing runs under the matrix from
 * MWGUI.GetMatrix.
 */
using UnityEngine;

/**
 * A script designed to draw the HUD.
 *
 * It expects a reference to ship entity object. HUD shouldn't know nothing about the ship's inner
 * workings (including position etc), the ship entity will provide necessary data (including the "hicounter", kill count).
 */

[System.Serializable]
public class Hud : MonoBehaviour, IGUISplitScreen {
	public float pX=0;
	public float pY=0;

	// Two textures required for progress bars: one for empty space, one for filled (this avoids bitmap stretching).
	// Second progress bar is for when the level fill percentage is below the critical limit.
	public Texture2D progressBarFillCritical;

	public Texture progressBarHead_Struct;
	public Texture progressBarEmpty_Struct;
	public Texture progressBarFull_Struct;
	public Texture progressBarTail_Struct;
	public Texture progressBarCritical_Struct;

	public Texture progressBarHead_Shield;
	public Texture progressBarEmpty_Shield;
	public Texture progressBarFull_Shield;
	public Texture progressBarTail_Shield;

	public Texture progressBarHead_Energy;
	public Texture progressBarEmpty_Energy;
	public Texture progressBarFull_Energy;
	public Texture progressBarTail_Energy;
	public Texture progressBarCritical_Energy;

	public GameObject numericSetStructure;
	public GameObject numericSetEnergy;
	public GameObject numericSetShield;
	public GameObject numericSetGlow;

	// One instance of class NumericSet is required. It doesn't have to be an object anymore but it's
	// left this way for ease of design.
	private NumericSet numericSetEntityStructure;
	private NumericSet numericSetEntityEnergy;
	private NumericSet numericSetEntityShield;
	private NumericSet numericSetEntityGlow;

	public GUISkin myHudSkin;
	/// <summary>
	/// Top-left of the energy bar. The structure and shield rows stack below it at
	/// numericSetSeparation intervals.
	/// </summary>
	public float progressBarY=50;
	public float progressBarX=300;
	/// <summary>
	/// Size factor for bars, labels and panels. Start lowers it by 0.05 once, so the default 0.4
	/// becomes 0.35.
	/// </summary>
	public float scale=0.4f;

	private int respawningX;
	private int ionStormX;

	private Ship entity;

	private float defaultStructure;
	private float defaultShield;
	private float defaultEnergy;

	public Texture2D statusLevel;
	public Texture2D statusLevelCorner;

	public Texture2D upgradeBar;

	private float levelX =192;
	private float levelY =40;

	private float levelOffset=4;

	// ranks textures
	public Texture2D[] currentRanks;
	public Texture2D[] currentNextRanks;
	public Texture2D currentBackground;
	public Texture2D currentProgressFill;
	public Texture2D currentProgressTail;
	public GameObject numericSetStats;
	public GameObject numericSetStatsGlow;
	private NumericSet numericSetStatsEntity;
	private NumericSet numericSetStatsGlowEntity;
	public Texture2D[] achievedRanks;
	public Texture2D[] achievedRankLabels;
	public Texture2D achievedBackground;
	/// <summary>
	/// Rank seen on the previous GUI pass. A rise sets rankCounter to 300, which drops by one per
	/// OnGUI call while the rank-up banner shows.
	/// </summary>
	private int oldRank;
	private int rankCounter;

	/// <summary>
	/// Right edges of the stats panel and rank-up banner, recomputed by the sector layout in OnGUI.
	/// </summary>
	private float statisticsX=850;
	private float achievedX=880;

	/// <summary>
	/// 0 means single screen and is also the value before any PlaceToScreenSector call. 1 is the
	/// left half and 2 the right half. OnGUI sets it to -1 after applying the layout.
	/// </summary>
	private int sector;
	private bool splitscreen;

	private float scaleRespawn;
	private float goalsScale;
	private float controlsInfoScale;

	private Texture2D ionStormWarning;
	private Texture2D respawnInfo;

	public Texture2D LivesInfo;
	public Texture2D FragsInfo;
	public Texture2D PointsInfo;
	public Texture2D TimeLimitInfo;
	public Texture2D GeneratorInfo;
	private int livesInfoX;
	private int fragsInfoX;
	private int pointsInfoX;
	private int timeLimitInfoX;
	private int generatorInfoX;

	public Texture2D ControlsInfo1;
	public Texture2D ControlsInfo2;
	private Texture2D controlsInfo;
	private int controlsInfoX;

	/// <summary>
	/// Seconds after level load during which the match goal texture flickers on screen.
	/// </summary>
	private float MissionInfoTime=6f;

	public void Start() {
		// Requires a Ship on this GameObject. oldRank starts at the current rank, so no banner
		// plays at load.
		entity=transform.GetComponent<Ship>();
		oldRank=entity.GetStats().GetRank();
		// Each prefab is cloned so this HUD owns instances whose scale and position it rewrites
		// every pass.
		numericSetEntityEnergy=((GameObject)Instantiate(numericSetEnergy, transform.position, Quaternion.identity)).transform.GetComponent<NumericSet>();
		numericSetEntityStructure=((GameObject)Instantiate(numericSetStructure, transform.position, Quaternion.identity)).transform.GetComponent<NumericSet>();
		numericSetEntityShield=((GameObject)Instantiate(numericSetShield, transform.position, Quaternion.identity)).transform.GetComponent<NumericSet>();
		numericSetEntityGlow=((GameObject)Instantiate(numericSetGlow, transform.position, Quaternion.identity)).transform.GetComponent<NumericSet>();
		numericSetStatsEntity=((GameObject)Instantiate(numericSetStats, transform.position, Quaternion.identity)).transform.GetComponent<NumericSet>();
		numericSetStatsGlowEntity=((GameObject)Instantiate(numericSetStatsGlow, transform.position, Quaternion.identity)).transform.GetComponent<NumericSet>();

		defaultStructure=entity.GetMaxStructure();
		defaultShield=entity.GetMaxShield();
		defaultEnergy=entity.GetMaxEnergy();

		scale-=0.05f;

		// These must exist under Resources, because every sector layout reads their width.
		ionStormWarning=(Texture2D)Resources.Load("GUI/Hud/ionstrom");
		respawnInfo=(Texture2D)Resources.Load("GUI/Hud/rewspawn");
	}

	public void OnGUI()
	{
		if(!entity) throw new UnityException("HUD script isn't attached to ship entity");

		GUI.skin=myHudSkin;

		// The label style is reset on every pass because later in the same pass the shared skin is
		// switched to 12pt bold centred text.
		GUI.skin.label.fontSize=10;
		GUI.skin.label.fontStyle=FontStyle.Normal;
		GUI.skin.label.alignment=TextAnchor.UpperLeft;
		GUI.matrix=MWGUI.GetMatrix();

		// halfwidth is the screen centre converted into GUI space under the matrix just set. If it
		// maps to 512, the right half is centred at 768 (1.5*halfwidth) and the left half at 256.
		float halfwidth=GUIUtility.ScreenToGUIPoint(new Vector2(((float)Screen.width)/2,((float)Screen.height)/2)).x;
		// Each item is centred on the right half by subtracting half its scaled width. A 400-wide
		// goal texture at goalsScale 0.3 lands at 768 - 60 = 708 when halfwidth is 512.
		// progressBarX is shifted by halfwidth here, and setting sector to -1 afterward keeps that
		// shift from being applied again on later passes.
		if(sector == 2){ // two players 1 right screen
			scaleRespawn = 0.5f;
			goalsScale = 0.3f;
			controlsInfoScale = 0.4f;
			progressBarX+=halfwidth;
			respawningX = (int) (halfwidth*1.5f - (scaleRespawn*respawnInfo.width/2));
			statisticsX=2*halfwidth-15;
			achievedX=2*halfwidth-20;
			ionStormX = (int) (halfwidth*1.5f - 0.5f*ionStormWarning.width);
			livesInfoX  = (int) (halfwidth*1.5f - goalsScale*0.5f*LivesInfo.width);
			fragsInfoX  = (int) (halfwidth*1.5f - goalsScale*0.5f*FragsInfo.width);
			pointsInfoX  = (int) (halfwidth*1.5f - goalsScale*0.5f*PointsInfo.width);
			timeLimitInfoX  = (int) (halfwidth*1.5f - goalsScale*0.5f*TimeLimitInfo.width);
			generatorInfoX  = (int) (halfwidth*1.5f - goalsScale*0.5f*GeneratorInfo.width);
			controlsInfo = ControlsInfo2;
			controlsInfoX = (int) (halfwidth*1.5f - controlsInfoScale*0.5f*controlsInfo.width);
			sector = -1;
		}
		// The left-half layout centres items on 0.5*halfwidth and ends the stats panel just left
		// of the screen middle.
		if(sector == 1){ // two players 1 left screen
			scaleRespawn = 0.5f;
			goalsScale = 0.3f;
			controlsInfoScale = 0.4f;
			statisticsX=halfwidth-15;
			achievedX=halfwidth-20;
			respawningX = (int) (halfwidth*0.5f - (scaleRespawn*respawnInfo.width/2));
			ionStormX = (int) (halfwidth*0.5f - 0.5f*ionStormWarning.width);
			livesInfoX  = (int) (halfwidth*0.5f - goalsScale*0.5f*LivesInfo.width);
			fragsInfoX  = (int) (halfwidth*0.5f - goalsScale*0.5f*FragsInfo.width);
			pointsInfoX  = (int) (halfwidth*0.5f - goalsScale*0.5f*PointsInfo.width);
			timeLimitInfoX  = (int) (halfwidth*0.5f - goalsScale*0.5f*TimeLimitInfo.width);
			generatorInfoX  = (int) (halfwidth*0.5f - goalsScale*0.5f*GeneratorInfo.width);
			controlsInfo = ControlsInfo1;
			controlsInfoX = (int) (halfwidth*0.5f - controlsInfoScale*0.5f*controlsInfo.width);
			sector = -1;
		}
		// The single-screen layout centres on halfwidth and uses larger respawn and goal scales
		// than split screen.
		if(sector == 0){ // single player
			scaleRespawn = 0.75f;
			goalsScale = 0.6f;
			statisticsX=2*halfwidth-15;
			achievedX=2*halfwidth-20;
			respawningX = (int) (halfwidth - (respawnInfo.width*scaleRespawn/2));
			ionStormX = (int) (halfwidth - 0.5f*ionStormWarning.width);
			livesInfoX  = (int) (halfwidth - goalsScale*0.5f*LivesInfo.width);
			fragsInfoX  = (int) (halfwidth - goalsScale*0.5f*FragsInfo.width);
			pointsInfoX  = (int) (halfwidth - goalsScale*0.5f*PointsInfo.width);
			timeLimitInfoX  = (int) (halfwidth - goalsScale*0.5f*TimeLimitInfo.width);
			generatorInfoX  = (int) (halfwidth - goalsScale*0.5f*GeneratorInfo.width);
			sector = -1;
		}

		// With scale 0.35, bars are 24.5 units square and rows sit 35 units apart. The numeric
		// sets start 28 units right of the bar (24.5 + 3.5).
		float progressBarWidth=70*scale;
		float progressBarHeight=70*scale;
		float progressBarBorder=10*scale;
		float progressBarStep=progressBarHeight;

		float numericSetSeparation=scale*100;

		float numericSetX=progressBarWidth+scale*10;
		float numericSetY=30.5f*scale;

		numericSetEntityEnergy.scale=scale;
		numericSetEntityEnergy.position.x=progressBarX+numericSetX;
		numericSetEntityEnergy.position.y=progressBarY+numericSetY;

		numericSetEntityStructure.scale=scale;
		numericSetEntityStructure.position.x=progressBarX+numericSetX;
		numericSetEntityStructure.position.y=progressBarY+numericSetSeparation+numericSetY;

		numericSetEntityShield.scale=scale;
		numericSetEntityShield.position.x=progressBarX+numericSetX;
		numericSetEntityShield.position.y=progressBarY+2*numericSetSeparation+numericSetY;

		// Determine which progress bar theme will be used - determined by remaining levels
		Texture theProgressBarEmpty=null, theProgressBarFull=null;
		// Below 20% of the maximum the bar switches to critical textures. With a maximum of 1000,
		// 199 is critical and 200 is not.
		if(entity.energy>=0.2f*entity.GetMaxEnergy()) // good
		{
			theProgressBarEmpty=progressBarEmpty_Energy;
			theProgressBarFull=progressBarFull_Energy;
		}
		else
		{ // critical
			theProgressBarEmpty=progressBarCritical_Energy;
			theProgressBarFull=progressBarFillCritical;

		}
		MWGUI.DrawProgressBar(progressBarX,progressBarY,scale,entity.energy,entity.GetMaxEnergy(),theProgressBarEmpty,theProgressBarFull,progressBarWidth);

		// The level strips use fixed y values 38, 68 and 98. They are 30 apart and do not follow
		// progressBarY or scale.
		DrawBarLevel(38, entity.GetEnergyLevel());

		// Display ENERGY level as numbers
		GUI.color=new Color(0.7f, 0.7f, 1, 1);
		// Energy is shown in hundreds, rounded up: 1250 of 3000 reads 13/30.
		GUI.Label(new Rect(progressBarX+numericSetX+scale*25, progressBarY-1+scale*20, 25.6f*16, 24*0.8f), ""+Mathf.Ceil(entity.energy/100f)+"/"+Mathf.Ceil(entity.GetMaxEnergy()/100f));
		GUI.color=new Color(1, 1, 1, 1);

		// Determine which progress bar theme will be used - determined by remaining levels
   		if(entity.structure >= (0.2f*entity.GetMaxStructure()))// good
		{
			theProgressBarEmpty=progressBarEmpty_Struct;
			theProgressBarFull=progressBarFull_Struct;
		}
		else
		{ // critical
			theProgressBarEmpty=progressBarCritical_Struct;
			theProgressBarFull=progressBarFillCritical;

		}
		MWGUI.DrawProgressBar(progressBarX,progressBarY+numericSetSeparation,scale,entity.structure,entity.GetMaxStructure(),theProgressBarEmpty,theProgressBarFull,progressBarWidth);

		DrawBarLevel(68, entity.GetStructureLevel());

		// Display STRUCT level as numbers
		GUI.color=new Color(1, 0.85f, 0.7f, 1);
		// Current structure is rounded to the nearest whole number, while the maximum is printed
		// as returned.
		GUI.Label(new Rect(progressBarX+numericSetX+scale*25, progressBarY-1+numericSetSeparation+scale*20, 25.6f*16, 24*0.8f), ""+Mathf.Round(entity.structure)+"/"+entity.GetMaxStructure());
		GUI.color=new Color(1, 1, 1, 1);

		// While shield is zero or below, the whole shield row is skipped, including its level
		// strip.
		if(entity.shield>0)
		{
			MWGUI.DrawProgressBar(progressBarX,progressBarY+2*numericSetSeparation,scale,entity.shield,entity.GetMaxShield(),progressBarEmpty_Shield,progressBarFull_Shield,progressBarWidth);

			DrawBarLevel(98, entity.GetShieldLevel());

			// Display SHIELD level as numbers
			GUI.color=new Color(0.7f, 1, 0.7f, 1);
			GUI.Label(new Rect(progressBarX+numericSetX+scale*25, progressBarY-1+2*numericSetSeparation+scale*20, 25.6f*16, 24*0.96f), ""+entity.shield+"/"+entity.GetMaxShield());
			GUI.color=new Color(1, 1, 1, 1);
		}

		// In split screen the stats panel and banner use 80% of scale (0.35 becomes 0.28).
		// localscale restores it afterward so the bars keep their size on the next pass.
		float localscale=scale;
		if(splitscreen) scale*=0.8f;

		float myxp = entity.GetStats().GetXPSum();
		// Rank is clamped to 0..11 and indexes currentRanks and achievedRanks in DrawCurrentStats,
		// so those arrays need 12 entries.
		int myrank = PlayerStats.GetRank((int)myxp);
		if(myrank<0) myrank=0;
		if(myrank>11) myrank=11;
		DrawCurrentStats(statisticsX,(int)myxp,myrank);

		// A rise restarts the sound from the beginning on a scene object named sLevelUp, which
		// must exist with an AudioSource.
		if(oldRank<myrank)
		{
			rankCounter=300;
			GameObject sLevelUp=GameObject.Find("sLevelUp");
			if(sLevelUp.GetComponent<AudioSource>().isPlaying) sLevelUp.GetComponent<AudioSource>().Stop();
			sLevelUp.GetComponent<AudioSource>().Play();
		}
		if(rankCounter>0)
		{
			--rankCounter;
			DrawRankUp(achievedX,myrank);
		}
		// Stored after the check so one rise triggers the banner only once. A drop just lowers the
		// baseline.
		oldRank=myrank;

		if(splitscreen) scale=localscale;

		GUI.skin.label.fontSize=12;
		GUI.skin.label.fontStyle=FontStyle.Bold;
		GUI.skin.label.alignment=TextAnchor.MiddleCenter;
		// True on even rounded seconds of fixed time, so the ion storm warning shows about one
		// second in two.
		bool blinking=(Mathf.Round(Time.fixedTime)%2)==0 ? true : false;
		if(entity.GetIonStormWarning())
		{
			if(blinking)GUI.DrawTexture(new Rect(ionStormX,400, ionStormWarning.width, ionStormWarning.height), ionStormWarning);
		}

		// For the first 6 seconds the goal texture flickers in 0.7 s cycles of fourteen 0.05 s
		// steps. It is hidden for the first 3 steps and shown for the other 11.
		if(Time.timeSinceLevelLoad<MissionInfoTime && Mathf.FloorToInt(Time.timeSinceLevelLoad/0.05f)%14>=3)
		{
			Eog eog = entity.GetEogType();
			if(eog == Eog.Lifes) GUI.DrawTexture(new Rect(livesInfoX,350, goalsScale*LivesInfo.width, goalsScale*LivesInfo.height), LivesInfo);
			else if(eog == Eog.Frags) GUI.DrawTexture(new Rect(fragsInfoX,350, goalsScale*FragsInfo.width, goalsScale*FragsInfo.height), FragsInfo);
			else if(eog == Eog.Points) GUI.DrawTexture(new Rect(pointsInfoX,350, goalsScale*PointsInfo.width, goalsScale*PointsInfo.height), PointsInfo);
			else if(eog == Eog.TimeLimit) GUI.DrawTexture(new Rect(timeLimitInfoX,350, goalsScale*TimeLimitInfo.width, goalsScale*TimeLimitInfo.height), TimeLimitInfo);
			else if(eog == Eog.Generator) GUI.DrawTexture(new Rect(generatorInfoX,350, goalsScale*GeneratorInfo.width, goalsScale*GeneratorInfo.height), GeneratorInfo);
		}

		// The controls hint shows only in cooperative games until the ship has moved or fired.
		// Both flags go through the Boo runtime's truth test.
		if(GameMgr.Instance.GameGameType==GameTypeEnum.COOPERATIVE && !Boo.Lang.Runtime.RuntimeServices.ToBool(entity.shipMoved) && !Boo.Lang.Runtime.RuntimeServices.ToBool(entity.fired))GUI.DrawTexture(new Rect(controlsInfoX,180, controlsInfoScale*controlsInfo.width, controlsInfoScale*controlsInfo.height), controlsInfo);

		if(entity.GetFSM().IsInState(typeof(RespawnPlayerShipState)))
		{
			// Seconds left are rounded up. With a respawn time of 5 and 1.2 s elapsed, ceil(3.8)
			// gives 4.
			int currentRespawnTime=(int) Mathf.Ceil(entity.GetRespawnTime()-(Time.time-entity.GetActualRespawnTime()));
            if(currentRespawnTime>0)
			{
				GUI.DrawTexture(new Rect(respawningX,400, scaleRespawn*respawnInfo.width, scaleRespawn*respawnInfo.height), respawnInfo);
				Texture2D toDraw;
				// Each count is a pair of textures named by the number under GUI/Hud and
				// GUI/Hud/normal, drawn in the same square. An asset must exist for every count
				// the respawn time can produce.
				toDraw=(Texture2D)Resources.Load("GUI/Hud/"+currentRespawnTime);
				Rect position=new Rect(respawningX+scaleRespawn*395,401, scaleRespawn*48, scaleRespawn*48);
				GUI.DrawTexture(position, toDraw,ScaleMode.StretchToFill);

				toDraw=(Texture2D)Resources.Load("GUI/Hud/normal/"+currentRespawnTime);
				GUI.DrawTexture(position, toDraw,ScaleMode.StretchToFill);
			}
		}

		TextAnchor backupAlignment=myHudSkin.label.alignment;
		myHudSkin.label.alignment=TextAnchor.MiddleLeft;
		myHudSkin.label.alignment=backupAlignment;
	}

	private void DrawCurrentStats(float xPos, int xp, int rank)
	{
		// localScale is twice scale: 0.7 by default, 0.56 in split screen. The panel is
		// right-aligned by subtracting the scaled background width from xPos, and inner offsets
		// are background units times localScale.
		float localScale=scale*2;
		Vector2 pos = new Vector2(xPos-localScale*currentBackground.width,10);
		MWGUI.DrawTexture(pos.x,pos.y,localScale,currentBackground);
		MWGUI.DrawTexture(pos.x+5*localScale,pos.y+50*localScale,localScale,currentRanks[rank]);
		// currentNextRanks may be shorter than the rank range; for a rank past its end, the
		// next-rank image is omitted.
		if(rank < currentNextRanks.Length)
			MWGUI.DrawTexture(pos.x+40*localScale,pos.y+80*localScale,localScale,currentNextRanks[rank]);
		MWGUI.DrawTexture(pos.x+195*localScale,pos.y+20*localScale,0.2f*localScale,achievedRanks[rank]);
		// The maximum is 1, so GetRankProgress is drawn as a 0..1 fraction. No empty texture is
		// passed.
		MWGUI.DrawProgressBar( pos.x-1*localScale, pos.y+67*localScale, localScale,
				PlayerStats.GetRankProgress(xp),1,
				null,currentProgressFill);

		numericSetStatsEntity.scale=localScale*0.25f;
		numericSetStatsEntity.position.x=pos.x+localScale*150;
		numericSetStatsEntity.position.y=pos.y+localScale*25;
		// The XP number is written to both the plain and the glow set at the same spot and painted
		// immediately.
		numericSetStatsEntity.displayedNumber=xp+"";
		numericSetStatsEntity.Paint();

		numericSetStatsGlowEntity.scale=localScale*0.25f;
		numericSetStatsGlowEntity.position.x=pos.x+localScale*150;
		numericSetStatsGlowEntity.position.y=pos.y+localScale*25;
		numericSetStatsGlowEntity.displayedNumber=xp+"";
		numericSetStatsGlowEntity.Paint();
	}

	private void DrawRankUp( float xPos, int rank)
	{
		// The banner sits at y 450, right-aligned to xPos, and the group makes inner offsets
		// relative to it. Indices are clamped to each array's bounds, and labels use rank-1, so
		// ranks 0 and 1 both show the first label. Empty arrays skip their image.
		float localScale=scale*2;
		Vector2 pos = new Vector2(xPos,450);
		MWGUI.BeginGroup(pos.x-achievedBackground.width*localScale,pos.y,localScale,achievedBackground);
		if(achievedRanks.Length > 0) MWGUI.DrawTexture(67.5f*localScale,52.5f*localScale,localScale*0.35f,achievedRanks[Mathf.Clamp(rank,0,achievedRanks.Length-1)]);
		if(achievedRankLabels.Length > 0) MWGUI.DrawTexture(32.5f*localScale,176*localScale,localScale,achievedRankLabels[Mathf.Clamp(rank-1,0,achievedRankLabels.Length-1)]);
		MWGUI.EndGroup();
	}

	/// <summary>
	/// splitscreen follows from the sector; any value other than 1 or 2 turns it off. The layout
	/// itself is applied by the next OnGUI call.
	/// </summary>
	public void PlaceToScreenSector(int sector)
	{
	   this.sector=sector;
	   if(sector == 1){
		  respawningX = 160; // 320/2;
		  splitscreen = true;
	   }else if(sector == 2){
		  this.sector=sector;
		  splitscreen = true;
	   }else splitscreen = false;
	}

	private void DrawBarLevel(float positionY, int level)
	{
		// Draws the left level/9 of upgradeBar, cropped through texture coordinates rather than
		// stretched. Level 3 shows the left third at a third of the width.
		float scalebar =(1.0f*level)/9;
		GUI.DrawTextureWithTexCoords(new Rect(progressBarX+28, positionY-3, upgradeBar.width*scale*scalebar, upgradeBar.height*scale), upgradeBar, new Rect(0,0,scalebar,1));
	}
}
