using UnityEngine;

[System.Serializable]
public class RandomMusic : MonoBehaviour
{
	public AudioClip[] clips;

	// Use this for initialization
	public virtual void  Start ()
	{
		RandomMusic t = this;
		t.ChooseNextSong();
	}
	
	public virtual void  FixedUpdate ()
	{
		RandomMusic t = this;
		// A clip that has stopped and rewound to zero is taken as finished, so a new random one
		// starts.
		if (this.audio.clip != null && this.audio.time == (int) 0 && !this.audio.isPlaying) {
			t.ChooseNextSong();
		}
	}
	
	private void  ChooseNextSong ()
	{
		// Rounding makes the first and last clips half as likely as the others; with 3 clips, 0
		// gets 25%, 1 gets 50% and 2 gets 25%. An empty array throws.
		int showSong = (int) Mathf.Round(UnityEngine.Random.value * (this.clips.Length - 1));
		this.audio.clip = clips[showSong];
		this.audio.Play();
	}
}
