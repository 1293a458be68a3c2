using UnityEngine;

[System.Serializable]
public class RandomMusic : MonoBehaviour
{
	public AudioClip[] clips;

	// Use this for initialization
	public virtual void  Start ()
	{
		ChooseNextSong();
	}
	
	public virtual void  FixedUpdate ()
	{
		// A clip that has stopped and rewound to zero is taken as finished, so a new random one
		// starts.
		if (this.audio.clip != null && this.audio.time == 0 && !this.audio.isPlaying) {
			ChooseNextSong();
		}
	}
	
	private void  ChooseNextSong ()
	{
		// Each clip is equally likely. An empty array throws.
		int showSong = UnityEngine.Random.Range(0, this.clips.Length);
		this.audio.clip = clips[showSong];
		this.audio.Play();
	}
}
