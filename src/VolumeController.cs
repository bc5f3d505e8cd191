/*
 * Drives the global listener volume from a knob. Two VolumeKnobAction buttons report hover and
 * drag, and each dragged frame nudges the stored 0..1 volume, turns the knob and plays a fading
 * loop through LoopAudio. Once input has stopped for 0.2 s, the value is saved to PlayerPrefs as
 * 0..100 and the loop fades out. The number is drawn for a second after each hover.
 */
using System;
using UnityEngine;

[Serializable]
public class VolumeController : MonoBehaviour
{
	public GUIStyle itsVolumeStyle;
	private Transform itsTransform;
	private LoopAudio itsLoopAudio;
	private float itsAudioVolume;
	private int itsAudioVolumeInt;
	private int itsTurnSpeed;
	private float itsDispTime;
	private float itsActiveTime;
	private bool isActive;
	private Matrix4x4 itsGuiMatrix;
	
	public virtual void Awake()
	{
		itsTransform = transform;
		itsLoopAudio = GetComponent<LoopAudio>();
		itsAudioVolumeInt = PlayerPrefs.GetInt("UserPrefs_AudioVolume", 50);
		itsAudioVolume = itsAudioVolumeInt * 0.01f;
		itsTurnSpeed = 0;
		itsDispTime = 0;
		itsActiveTime = 0;
		isActive = false;
		SetAudioVolume();
		// The knob sweeps 300 degrees: volume 0 gives 150, 0.5 gives 0 and 1 gives -150.
		float angle = 150 - itsAudioVolume * 300;
		Quaternion rotation = itsTransform.rotation;
		Vector3 eulerAngles = rotation.eulerAngles;
		eulerAngles.z = angle;
		rotation.eulerAngles = eulerAngles;
		itsTransform.rotation = rotation;
	}
	
	public virtual void Start()
	{
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
	}

	public virtual void Update()
	{
		// ButtonDown accumulates itsTurnSpeed and it is cleared here every frame, so only its sign
		// matters; at 0.1 per second the full range takes 10 s.
		if (itsTurnSpeed != 0)
		{
			if (0 < itsTurnSpeed)
			{
				itsAudioVolume += 0.1f * Time.deltaTime;
				if (1 <= itsAudioVolume)
				{
					itsAudioVolume = 1;
				}
			}
			else
			{
				itsAudioVolume -= 0.1f * Time.deltaTime;
				if (itsAudioVolume <= 0)
				{
					itsAudioVolume = 0;
				}
			}
			itsAudioVolumeInt = Mathf.RoundToInt(itsAudioVolume * 100);
			SetAudioVolume();
			float angle = 150 - itsAudioVolume * 300;
			Quaternion rotation = itsTransform.rotation;
			Vector3 eulerAngles = rotation.eulerAngles;
			eulerAngles.z = angle;
			rotation.eulerAngles = eulerAngles;
			itsTransform.rotation = rotation;
			itsTurnSpeed = 0;
			itsActiveTime = Time.time + 0.2f;
			// isActive keeps PlayAudio from being sent again while adjusting goes on.
			if (!isActive)
			{
				itsLoopAudio.PlayAudio(0.2f);
				isActive = true;
			}
		}
		else if (isActive && itsActiveTime < Time.time)
		{
			PlayerPrefs.SetInt("UserPrefs_AudioVolume", itsAudioVolumeInt);
			itsLoopAudio.StopAudio(0.3f);
			isActive = false;
		}
	}
	
	public virtual void OnGUI()
	{
		if (Time.time < itsDispTime)
		{
			GUI.matrix = itsGuiMatrix;
			GUI.Label(new Rect(30, 732, 40, 40), itsAudioVolumeInt.ToString(), itsVolumeStyle);
		}
	}
	
	private void SetAudioVolume()
	{
		if (0 >= itsAudioVolume)
		{
			AudioListener.volume = 0;
		}
		else if (itsAudioVolume >= 100)
		{
			AudioListener.volume = 1;
		}
		else
		{
			// The stored percentage is mapped onto a squared curve: 50 gives (0.1 + 0.45)^2 =
			// 0.3025 and 100 gives 1.
			AudioListener.volume = Mathf.Pow(0.1f + itsAudioVolumeInt * 0.009f, 2);
		}
	}
	
	/// <summary>
	/// Refreshes the one-second display and reports whether the volume can still move in this
	/// button's direction.
	/// </summary>
	public virtual bool ButtonOver(bool isUpButton)
	{
		bool result;
		itsDispTime = Time.time + 1;
		if (isUpButton)
		{
			result = (itsAudioVolume < 1);
		}
		else
		{
			result = (itsAudioVolume > 0);
		}
		return result;
	}
	
	public virtual void ButtonDown(bool isUpButton)
	{
		if (isUpButton)
		{
			if (!(itsAudioVolume >= 1))
			{
				itsTurnSpeed++;
			}
		}
		else if (!(0 >= itsAudioVolume))
		{
			itsTurnSpeed--;
		}
	}
	
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}
}
