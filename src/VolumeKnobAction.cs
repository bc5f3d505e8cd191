/*
 * One up or down button beside the volume knob. Hovering asks VolumeController whether the volume
 * can move that way, and if it can, a guide picture shows for 0.1 s. Dragging adjusts the volume
 * only while that guide is showing, and the rects are design coordinates placed by the GUI matrix.
 */
using System;
using UnityEngine;

[Serializable]
public class VolumeKnobAction : MonoBehaviour
{
	public VolumeController itsVolumeController;
	public bool isUpButton;
	public Texture2D itsGuidePicture;
	private float itsAudioVolume;
	private float itsGuideTime;
	private Rect itsGuiRect;
	private Matrix4x4 itsGuiMatrix;
	
	public virtual void Awake()
	{
		itsGuideTime = 0;
		if (isUpButton)
		{
			itsGuiRect = new Rect(50, 700, 50, 100);
		}
		else
		{
			itsGuiRect = new Rect(0, 700, 50, 100);
		}
	}
	
	public virtual void Start()
	{
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
	}
	
	public virtual void OnMouseOver()
	{
		if (itsVolumeController.ButtonOver(isUpButton))
		{
			itsGuideTime = Time.time + 0.1f;
		}
	}
	
	public virtual void OnMouseDrag()
	{
		if (!(Time.time >= itsGuideTime))
		{
			itsVolumeController.ButtonDown(isUpButton);
		}
	}
	
	public virtual void OnGUI()
	{
		GUI.matrix = itsGuiMatrix;
		if (!(Time.time >= itsGuideTime))
		{
			GUI.DrawTexture(itsGuiRect, itsGuidePicture);
		}
	}
	
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}
}
