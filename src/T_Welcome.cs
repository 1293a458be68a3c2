/*
 * Plays one randomly chosen clip on the AudioSource when the object starts.
 */
using UnityEngine;

public class T_Welcome : MonoBehaviour
{
	//Sound
	public AudioClip[] clips;	
		
	public virtual void Start ()
	{	
		if (clips.Length > 0)
		{ 
			// Rounding gives the end clips half the odds of the others: with 3 clips, index 0
			// needs a value below 0.25.
			int i = (int) Mathf.Round(Random.value * (clips.Length-1));
			audio.clip = clips[i];
			audio.Play();
		}
	}
}
