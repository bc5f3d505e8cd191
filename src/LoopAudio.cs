/*
 * Plays the attached AudioSource as a loop that fades linearly in and out, scaled against the
 * volume it had at Start. PlayAudio and StopAudio only set the phase and fade speed, and one
 * PlaySequence coroutine started from phase 0 applies the fades each frame and finally stops the
 * source. The phases are 0 idle, 1 fading in, 2 full and 3 fading out.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LoopAudio : MonoBehaviour
{
	private AudioSource itsAudioSource;
	private float itsBaseVolume;
	private float itsVolumeRate;
	private float itsVolumeSpeed;
	private int itsPhase;
	private bool isActive;
	
	public virtual void  Start ()
	{
		itsAudioSource = GetComponent<AudioSource>();
		itsBaseVolume = itsAudioSource.volume;
		itsPhase = 0;
	}
	
	/// <summary>
	/// A delay of 0.2 gives a speed of 5 per second, so the rate climbs from 0 to 1 in 0.2 s; calls
	/// made during phase 1 or 2 are ignored.
	/// </summary>
	public virtual void PlayAudio (float theDelay)
	{
		if (itsPhase == 0)
		{
			if (0 >= theDelay)
			{
				itsPhase = 2;
				itsVolumeRate = 1;
			}
			else
			{
				itsPhase = 1;
				itsVolumeRate = 0;
				itsVolumeSpeed = 1 / theDelay;
			}
			itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
			StartCoroutine(PlaySequence());
		}
		else if (itsPhase == 3)
		{
			// From phase 3 the running coroutine is reused and the fade-in resumes from the
			// current rate, so Play is not issued again.
			if (0 >= theDelay)
			{
				itsPhase = 2;
				itsVolumeRate = 1;
				itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
			}
			else
			{
				itsPhase = 1;
				itsVolumeSpeed = 1 / theDelay;
			}
		}
	}
	
	public virtual void StopAudio (float theDelay)
	{
		if (itsPhase == 2 || itsPhase == 1)
		{
			itsPhase = 3;
			// A zero delay drops the rate to 0, so the loop stops at the next frame.
			if (0 >= theDelay)
			{
				itsVolumeRate = 0;
				itsVolumeSpeed = 1;
				return;
			}
			itsVolumeSpeed = 1 / theDelay;
		}
	}
	
	private IEnumerator PlaySequence ()
	{
		itsAudioSource.Play();
		isActive = true;
		while (isActive)
		{
			if (itsPhase == 1)
			{
				itsVolumeRate += itsVolumeSpeed * Time.deltaTime;
				if (1 < itsVolumeRate)
				{
					itsVolumeRate = 1;
					itsPhase = 2;
				}
				itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
			}
			else if (itsPhase == 3)
			{
				itsVolumeRate -= itsVolumeSpeed * Time.deltaTime;
				if (itsVolumeRate < 0)
				{
					itsVolumeRate = 0;
					isActive = false;
				}
				itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
			}
			// Yielding only while active lets a finished fade-out fall through to Stop in the same
			// frame.
			if (isActive)
			{
				yield return null;
			}
		}
		itsAudioSource.Stop();
		// Back at phase 0, the next PlayAudio starts a fresh coroutine.
		itsPhase = 0;
	}
}
