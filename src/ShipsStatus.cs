/*
 * Draws a player's HUD: a countdown while a tournament time limit runs, an elapsed-time counter
 * when the end-of-game type is Generator, and otherwise a panel with one row per ship showing
 * frags, points or lives. Start lists the own ship first, then the other terrain ships, and loads
 * digit textures. After PlaceToScreenSector(2), OnGUI shifts the layout into the right half once.
 */
using UnityEngine;
using System.Collections.Generic;

// The component is responsible for showing the HUD on entity's screen.
// Displays the score of every ship, time left etc.
[System.Serializable]
public class ShipsStatus : MonoBehaviour, IGUISplitScreen
{
  public Texture2D[] backgrounds;
  public Texture2D[] symbolsFrags, symbolsPoints, symbolsLives;
  public Texture symbolMinus;
  public GameObject numericSet, numericSetGlow;
  /// <summary>
  /// Two NumericSet instances are cloned in Start and reused for every row, so each row rewrites
  /// their fields before painting.
  /// </summary>
  private NumericSet numericSetEntity, numericSetEntityGlow;
  public float scale= 0.3f;
  public int positionX= 460;
  public int positionY= 10;

  private T_Terrain terrain;
  private List<GameObject> ships= new List<GameObject>();
  private int sector= 0;
  // Ship selective background texture for every player
  private Texture2D windowEnemiesTexture;
  // Time left icon
  private Texture2D timeLeftIcon;
  // Time digits
  public List<Texture2D> numbers= new List<Texture2D>();
  /// <summary>
  /// Like numbers, this list holds digits 0 to 9 at their own index and the colon at index 10,
  /// matching DisplayTime's lookup.
  /// </summary>
  public List<Texture2D> normalNumbers= new List<Texture2D>();
  // TimeLeft
  private float timerPositionX= 15;
		
	public virtual void Awake ()
	{
	}
	
	public virtual void Start ()
	{
    numericSetEntity= (Instantiate(numericSet) as GameObject).transform.GetComponent<NumericSet>();
    numericSetEntityGlow= (Instantiate(numericSetGlow) as GameObject).transform.GetComponent<NumericSet>();
    terrain= GetComponent<Ship>().GetTerrain();
    var teammates= terrain.ships;
    ships.Add(gameObject);
    foreach (var s in teammates)
      if (s != gameObject)
      {
        ships.Add(s);
      }
      
    //time digits
    var texturePath= "GUI/TimeLeft/";
    timeLeftIcon= (Texture2D)Resources.Load(texturePath + "time_left_ico");
    for(var i=0; i <= 9; i++)
    {
      numbers.Add((Texture2D)Resources.Load(texturePath + i));
      normalNumbers.Add((Texture2D)Resources.Load(texturePath + "normal/" + i));
    }
    numbers.Add((Texture2D)Resources.Load(texturePath + "colon"));
    normalNumbers.Add((Texture2D)Resources.Load(texturePath + "normal/colon"));
	}
	
	private Texture2D LoadTexture( object textureKeyWord)
	{
    // Caches the first texture loaded, and later calls return it unchanged. The name depends on
    // ships.Count; for example, three ships and "FRAGS" give "GUI/EnemyStatus/BG_3_FRAGS".
    if (windowEnemiesTexture != null)
    {
      return windowEnemiesTexture;
    }
    var textureName= "GUI/EnemyStatus/" + "BG_"+ ships.Count + "_" + textureKeyWord;
    windowEnemiesTexture= (Texture2D)Resources.Load(textureName);
		return windowEnemiesTexture;
	}
	
	public virtual void DisplayTime( float x, float y, int timeLeft)
	{
    var minutes= timeLeft / 60;
    var seconds= timeLeft % 60;
    // For example, 125 gives minutes 2 and seconds 5, shown as "2:05"; seconds under ten get a
    // leading zero.
    var displayedTime= minutes + ":" + (seconds < 10 ? "0" : "") + seconds;
    //draw timer
    for(var i= 0; i < displayedTime.Length; i++)
    {
      // Characters step 28 * scale apart, which is 8.4 units at the default scale of 0.3, starting
      // just right of the icon.
      var location= new Rect(x - 5 + timeLeftIcon.width * scale + i * 28 * scale, y, timeLeftIcon.height * scale, timeLeftIcon.height * scale);
      var character= displayedTime.Substring(i, 1);
      var n= character != ":" ? System.Convert.ToInt32(character) : 10;
      
      //draw text with a glow
      GUI.DrawTexture(location, numbers[n]); 
      // The glow digit is drawn first so the normal digit lands on top.
      GUI.DrawTexture(location, normalNumbers[n]); 
    }
	}
	
	public virtual void OnGUI ()
	{
    var t= GameObject.Find("Campaign").GetComponent<T_Tournament>();
    // The matrix is set before the screen-center conversion below, so that point comes out in the
    // scaled GUI space.
    GUI.matrix= MWGUI.GetMatrix();
    
    //it is in the right angular sector of the screen
    if (sector == 2)
    {
    	positionX= (int)(positionX + GUIUtility.ScreenToGUIPoint(new Vector2(Screen.width/2f, Screen.height/2f)).x);
    	// Setting sector to -1 makes the shift happen only once rather than adding the offset
    	// every frame.
    	sector= -1;
    	timerPositionX= positionX + 15;
    }
    
    
    // A limit of zero or less means no countdown, and the countdown disappears once elapsed time
    // passes the limit.
    if (t.GetTimeLimit() > 0 && Time.timeSinceLevelLoad <= t.GetTimeLimit())
    {
      GUI.DrawTexture(new Rect(timerPositionX, positionY - 40, timeLeftIcon.width * scale, timeLeftIcon.height * scale), timeLeftIcon);
    	// Remaining seconds are floored: a limit of 300 at 174.6 seconds elapsed gives 125.
    	var timeLeft= (int)Mathf.Floor(t.GetTimeLimit() - Time.timeSinceLevelLoad);
    	DisplayTime(timerPositionX, positionY - 40, timeLeft);
    	
    }
    var eogType= terrain.GetTournament().GetEogType();
    if (eogType == Eog.Generator)
    {
      GUI.DrawTexture(new Rect(timerPositionX, 550, timeLeftIcon.width * scale, timeLeftIcon.height * scale), timeLeftIcon);
    	// Generator games show elapsed time at a fixed height in place of the score panel.
    	DisplayTime(timerPositionX, 550, (int)Time.timeSinceLevelLoad);
    	
    }
    else
      this.DrawScores(eogType);
  }
	
	private void DrawScores( Eog eogType)
	{
    Texture2D windowHUDTexture= null;
    Texture2D locationTexture= null;
    string textureKeyWord= null;
    Texture2D[] symbols= null;
    switch(eogType)
    {
      case Eog.Frags:
        symbols= symbolsFrags;
        locationTexture= backgrounds[0];
        textureKeyWord= "FRAGS";
        break;
      case Eog.Points:
          symbols= symbolsPoints;
          locationTexture= backgrounds[1];
          textureKeyWord= "POINTS";
          break;
      case Eog.TimeLimit:
          symbols= symbolsPoints;
          locationTexture= backgrounds[3];
          textureKeyWord= "TIME";
          break;
      default:
        symbols= symbolsLives;
        locationTexture= backgrounds[2];
        textureKeyWord= "LIVES";
        break;
    }
    // for PIP
    if (windowEnemiesTexture == null)
    	positionY= (int)(positionY + scale * (( 4 - ships.Count) * 43 - 45));
    windowHUDTexture= LoadTexture(textureKeyWord);
    MWGUI.DrawTexture(positionX, positionY, scale, windowHUDTexture);
		var x= positionX;
		// Rows sit 43 * scale apart, and the eight offsets set the most rows this loop can place.
		var offsets= new float[] {0, scale * 43, scale * 86, scale * 129, scale * 172, scale * 215, scale * 258, scale * 301};
		for (var i= 0; i < ships.Count; i++)
		{
      var s= ships[i].GetComponent<Ship>();
      numericSetEntity.scale= scale*0.4f;
      numericSetEntity.position.x = x + 75 * scale;
      numericSetEntity.position.y = positionY + 40* scale + offsets[i];
      
      var displayedValue=0;
      switch(eogType)
      {
        case Eog.Frags:
          displayedValue= s.GetFrags();
          break;
        case Eog.Points:
          displayedValue= s.GetPoints();
          break;
        case Eog.TimeLimit:
          displayedValue= s.GetPoints();
          break;
        default:
          // In lives mode a destroyed ship shows 0.
          displayedValue= s.IsDestroyed() ? 0 : s.GetRemainingLifes();
          break;
      }
      
      
      numericSetEntity.minusSign= symbolMinus;
      numericSetEntity.displayedNumber= displayedValue + "";
      
      
      numericSetEntityGlow.scale= scale * 0.4f;
      numericSetEntityGlow.position.x = x + 75 * scale;
      numericSetEntityGlow.position.y = positionY + 40 * scale + offsets[i] ;
      numericSetEntityGlow.minusSign = symbolMinus;
      numericSetEntityGlow.displayedNumber= displayedValue + "";
      numericSetEntityGlow.SetNumberWidth(45);
      // The glow set is painted before the normal set so the plain digits show over their glow.
      numericSetEntityGlow.Paint();
      
      
      numericSetEntity.SetNumberWidth(45);
   	  numericSetEntity.Paint();
   	    
      // The row's symbol is chosen by the ship's texture type, indexing the mode's symbol array.
      var textureHUD= symbols[(int)s.GetTextureType()];

      MWGUI.DrawTexture(x + 90 * scale, positionY + 45 * scale + offsets[i], scale, textureHUD);
      // 90 = 125 - 35
    }
	}
	
	public virtual void PlaceToScreenSector( int sector)
	{
    this.sector= sector;
	}
}
