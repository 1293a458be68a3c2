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
		// Each clip is equally likely. An empty array throws.
		int showSong = UnityEngine.Random.Range(0, this.clips.Length);
		this.audio.clip = clips[showSong];
		this.audio.Play();
	}
}
