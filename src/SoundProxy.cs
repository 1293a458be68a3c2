/*
 * Plays a sound through the attached AudioSource. When objects named PlayerShip1 and PlayerShip2
 * both exist, it also spawns a child copy of soundTemplate that follows a given transform. Each
 * FixedUpdate places the copy at the point relative to PlayerShip1 that the followed transform
 * holds relative to PlayerShip2. PlayProxy replaces any earlier copy with a new one, and StopProxy
 * stops and destroys it.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundProxy : MonoBehaviour
{
	public GameObject soundTemplate;

	
	public bool dynamicSound = true;
	
	private GameObject playerShip1;
	private GameObject playerShip2;
	private bool initialized = false;
	
	public GameObject soundInstance;
	
	private Transform soundTransform;
	
	public virtual void  Awake ()
	{
		// The template's clip and, with dynamicSound, its settings are overwritten from this
		// object's AudioSource, so every copy Instantiate makes starts with them.
		this.soundTemplate.audio.clip = this.audio.clip;
		if (dynamicSound) {
			CloneAudioSource();
		}
		this.soundTransform = null;
	}
	
	public virtual void  FixedUpdate ()
	{
		TransformSoundInstance();
	}
	
	public virtual void  PlayProxy (AudioSource audioSource, Transform soundTransform)
	{
		if (audioSource.isPlaying) {
			audioSource.Stop();
		}
		audioSource.Play();
		if (!IsPossibleToPlayProxy()) {
			return;
		}
		
		if (this.soundInstance) {
			UnityEngine.Object.Destroy(this.soundInstance);
		}
		
		this.soundTransform = soundTransform;
		soundTemplate.audio.clip = audio.clip;
		
		if (dynamicSound) {
			CloneAudioSource();
		}
		this.soundInstance = ((GameObject) UnityEngine.Object.Instantiate(this.soundTemplate));
		this.soundInstance.transform.parent = this.transform;
		
		TransformSoundInstance();
		soundInstance.audio.Play();
	}
	
	public virtual void  StopProxy ()
	{
		if (soundInstance) {
			soundInstance.audio.Stop();
			UnityEngine.Object.Destroy(soundInstance);
		}
		soundTransform = null;
	}
	
	public virtual void  StopProxy (AudioSource audioSource)
	{
		audioSource.Stop();
		this.StopProxy();
	}
	
	public virtual void  SetVolume (AudioSource audioSource, float volume)
	{
		if (audioSource) {
			audioSource.volume = volume;
		}
		if (soundInstance) {
			soundInstance.audio.volume = volume;
		}
	}
	
	private bool IsPossibleToPlayProxy ()
	{
		InitializeObjects();
		
		return playerShip2 && playerShip1;
	}
	
	/// <summary>
	/// The lookup runs once, at the first PlayProxy. Ships created later are not found, and ships
	/// missing at that moment keep the copy from being made.
	/// </summary>
	private void  InitializeObjects ()
	{
		if (!initialized) {
			playerShip1 = GameObject.Find("PlayerShip1");
			playerShip2 = GameObject.Find("PlayerShip2");
			initialized = true;
		}
	}
	
	private void  CloneAudioSource ()
	{
		soundTemplate.audio.volume = this.audio.volume;
		soundTemplate.audio.pitch = this.audio.pitch;
		soundTemplate.audio.panLevel = this.audio.panLevel;
		soundTemplate.audio.dopplerLevel = this.audio.dopplerLevel;
		soundTemplate.audio.spread = this.audio.spread;
		soundTemplate.audio.minDistance = this.audio.minDistance;
		soundTemplate.audio.maxDistance = this.audio.maxDistance;
		soundTemplate.audio.pan = this.audio.pan;
		soundTemplate.audio.rolloffMode = this.audio.rolloffMode;
		soundTemplate.audio.loop = this.audio.loop;
		soundTemplate.audio.priority = this.audio.priority;
	}
	
	private void  TransformSoundInstance ()
	{
		if (soundInstance && soundTransform) {
			// Example: a sound 5 units in front of PlayerShip2 is placed 5 units in front of
			// PlayerShip1.
			var localPoint = playerShip2.transform.InverseTransformPoint(soundTransform.position);
			var newPos = playerShip1.transform.TransformPoint(localPoint);
			soundInstance.transform.position = newPos;
		}
	}
}
