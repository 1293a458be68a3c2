/*
 * Shows a frame rate on the attached GUIText, refreshed every updateInterval seconds and colored
 * yellow above 30, red below 10 and green otherwise; Start turns the component off when no GUIText
 * is present.
 */
using UnityEngine;

[System.Serializable]
public class G_FPS : MonoBehaviour
{
    public float updateInterval;
    private float accum;
    private int frames;
    private float timeleft;
    
    public G_FPS()
    {
        updateInterval= 0.5f;
    }
	
	public virtual void Awake()
	{
	}
	
	public virtual void Start()
	{
	    if( ! guiText )  
	    {
	        Logger.Info("FramesPerSecond needs a GUIText component!");  
	        enabled= false;
	        return;
	    }
	    timeleft= updateInterval;
	}
	
	public virtual void Update()  
	{
	    timeleft -= Time.deltaTime;
	    // This adds the per-frame rate scaled by timeScale. At deltaTime 0.02 and timeScale 1 it
	    // adds 50, so an interval of such frames averages 50 and shows yellow.
	    accum += Time.timeScale/Time.deltaTime;
	    frames++;
	    // Interval ended - update GUI text and start new interval
	    var i = 0;
		if( timeleft <= 0)
    	{
			i= (int)(accum / frames);
            guiText.text = "" + i;
	        timeleft= updateInterval;
	        accum = 0;
	        frames= 0;
	        if (i > 30)
	            guiText.material.color = Color.yellow;
	        else if (i < 10)
	            guiText.material.color = Color.red;
	        else
	            guiText.material.color = Color.green;
    	}
	}
}
