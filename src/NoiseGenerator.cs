/*
 * Each OnGUI pass rates the ship's health as the lower of its energy and structure fractions.
 * Below 0.40 it flashes a cycling noise texture, with a sound, on the seconds that match that
 * band's period.
 */
using UnityEngine;

// Produces horizontal noise patterns when a player is damaged.
[System.Serializable]
public class NoiseGenerator : MonoBehaviour, IGUISplitScreen
{
	public Texture2D[] textures;
	private int fps= 10;
	private Ship ship;
	private int screenSector = 0;

	private bool noiseStarted= false;
	private int lastNoiseAmount= 0;
	private int noiseStartTime= 0;
	
	public virtual void Awake ()
	{
		ship= GetComponent<Ship>();
	}
	
	public virtual void OnGUI ()
	{
		// For example, energy 10 of 100 and structure at half give 0.1, which falls in the
		// below-0.20 band: every third second at alpha 0.3.
		var health= Mathf.Min(1.0f * ship.energy / ship.GetMaxEnergy(), ship.structure / ship.GetMaxStructure());
		var noiseNthSecond= 0;
		var noisePower= 0f;
		if (health < 0.075f)
		{
			noiseNthSecond= 2;
			noisePower= 0.4f;
		}
		else if (health < 0.20f)
		{
			noiseNthSecond= 3;
			noisePower= 0.3f;
		}
		else if (health < 0.30f)
		{
			noiseNthSecond= 5;
			noisePower= 0.25f;
		}
		else if (health < 0.40f)
		{
			noiseNthSecond= 6;
			noisePower= 0.20f;
		}
		else noiseStarted= false;

		if (noiseNthSecond != 0)
		{
			if (noiseNthSecond != lastNoiseAmount)
				noiseStartTime= (int)(Time.fixedTime + 1f);
			
			Noise(noiseNthSecond, noisePower);
		}
		lastNoiseAmount = noiseNthSecond;
	}
	
	private void Noise ( int nthSecond, float power)
	{
		if (Mathf.Round(Time.fixedTime - noiseStartTime) % nthSecond == 0)
		{
			Noise(power);
		}
		else noiseStarted= false;
	}
	
	private void Noise ( float alpha)
	{
		if (!noiseStarted)
		{
			var sNoise = GameObject.Find("sNoise");
			if (sNoise.audio.isPlaying)
    			sNoise.audio.Stop();
			sNoise.audio.Play();
		}
		noiseStarted= true;
		//picks the texture to display
		var i = (int)(Time.time * fps);
		// At fps 10 the texture changes ten times a second; time 2.35 gives 23, which with four
		// textures picks index 3.
		i %= textures.Length;
		var numOfScreens= screenSector < 1 ? 1 : 2;
		var screenWidth = Screen.width / numOfScreens;
		// Sector 0 or below covers the full width, 1 the left half, and 2 or more the right half.
		var positionX= (screenSector <= 1) ? 0 : Screen.width / 2;
		var previousColor= GUI.color;
		GUI.color = new Color(1,1,1,alpha);
		GUI.DrawTexture(new Rect(positionX, 0, screenWidth, Screen.height), textures[i]); 
		//restore color
		GUI.color= previousColor;
	}
	
	public virtual void PlaceToScreenSector(int sector)
	{
		this.screenSector= sector;
	}
}
