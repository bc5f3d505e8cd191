/*
 * Fits a fixed design resolution into the current window and shares the results through static
 * fields. Awake and a polling loop compute an aspect scale (current over design aspect) and GUI
 * placement. When the window size changes, the scale goes to every ScreenManagerCamera and a new
 * GUI matrix to every ScreenManagerGui. GetAspectScale and GetGuiMatrix give other components the
 * same results, so they rely on SetupAspect having run.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class ScreenManager : MonoBehaviour
{
    public int itsStandardWidth;
    public int itsStandardHeight;

    [NonSerialized]
    private static float itsAspectScale;
    [NonSerialized]
    private static float itsGuiScale;
    [NonSerialized]
    private static Vector2 itsGuiOffset;
    [NonSerialized]
    private static Vector2 itsGuiView;
    [NonSerialized]
    private static Vector2 itsStandardSize;
    [NonSerialized]
    private static Vector2 itsCurrentSize;

    private Camera itsCamera;
    private int itsCurrentWidth;
    private int itsCurrentHeight;
    private float itsCurrentAspect;
    private float itsStandardAspect;

	public virtual void Awake()
	{
        itsCamera = GetComponent<Camera>();
        itsStandardSize = new Vector2(itsStandardWidth, itsStandardHeight);
        // The factor 90 appears in both aspects and cancels in their ratio.
        itsStandardAspect = 90f * itsStandardWidth / itsStandardHeight;
        itsCurrentWidth = itsStandardWidth;
        itsCurrentHeight = itsStandardHeight;
        SetupAspect();
    }

	public virtual IEnumerator Start()
	{
        ScreenManagerCamera[] theScreenManagerCameras = null;
        ScreenManagerGui[] theScreenManagerGuis = null;
        while (true)
		{
            // Size is polled every 0.1 s, and cameras and GUI components are searched afresh on
            // each change, so objects added later are reached on the next resize.
            if (itsCurrentWidth != Screen.width || itsCurrentHeight != Screen.height)
			{
                itsCurrentWidth = Screen.width;
                itsCurrentHeight = Screen.height;
                SetupAspect();
                theScreenManagerCameras = ((ScreenManagerCamera[])UnityEngine.Object.FindObjectsOfType(typeof(ScreenManagerCamera)));
                if (theScreenManagerCameras != null)
				{
                    foreach (ScreenManagerCamera theScreenManagerCamera in theScreenManagerCameras)
                    {
                        theScreenManagerCamera.ChangeAspect(itsAspectScale);
                    }
				}
                theScreenManagerGuis = ((ScreenManagerGui[])UnityEngine.Object.FindObjectsOfType(typeof(ScreenManagerGui)));
                if (theScreenManagerGuis != null)
				{
                    foreach (ScreenManagerGui theScreenManagerGui in theScreenManagerGuis)
					{
                        theScreenManagerGui.ChangeMatrix(ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0));
                    }
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// With a 1024x768 design in a 1280x720 window the aspect scale is 1.778/1.333 = 1.333. The
    /// height branch then gives a GUI scale of 720/768 = 0.9375, a view width of 1024*0.9375/1280 =
    /// 0.75 and an x offset of 0.125, which centres the design area with margins at the sides.
    /// </summary>
    private void SetupAspect()
	{
		float viewSize = default(float);
        itsCurrentAspect = 90f * itsCurrentWidth / itsCurrentHeight;
        itsAspectScale = itsCurrentAspect / itsStandardAspect;
        itsCurrentSize = new Vector2(itsCurrentWidth, itsCurrentHeight);
        if (itsAspectScale == 1)
		{
            // This object's own camera is enabled only while the aspects differ.
            if (itsCamera) itsCamera.enabled = false;
            itsGuiScale = 1f * itsCurrentWidth / itsStandardWidth;
            itsGuiOffset = Vector2.zero;
            itsGuiView = Vector2.one;
        }
        else
		{
            if (itsCamera) itsCamera.enabled = true;
            // A wider window is fitted by height and a taller one by width.
            if (1 < itsAspectScale)
			{
                itsGuiScale = 1f * itsCurrentHeight / itsStandardHeight;
                viewSize = itsStandardWidth * itsGuiScale / itsCurrentWidth;
                itsGuiOffset = new Vector2((1 - viewSize) / 2, 0);
                itsGuiView = new Vector2(viewSize, 1);
            }
            else
			{
                itsGuiScale = 1f * itsCurrentWidth / itsStandardWidth;
                viewSize = itsStandardHeight * itsGuiScale / itsCurrentHeight;
                itsGuiOffset = new Vector2(0, (1 - viewSize) / 2);
                itsGuiView = new Vector2(1, viewSize);
            }
        }
    }

    public static float GetAspectScale()
	{
        return itsAspectScale;
    }
	
	/// <summary>
	/// Maps GUI design coordinates into the centred design area. thePosition is a fraction of that
	/// area, and theSize multiplies the GUI scale; in the 1280x720 example a position of (0.5, 0)
	/// lands at x = 1280*(0.125 + 0.5*0.75) = 640.
	/// </summary>
	public static Matrix4x4 GetGuiMatrix(Vector2 thePosition, float theSize, float theAngle)
	{
        Vector3 position = default(Vector3);
        Quaternion rotation = default(Quaternion);
        Vector3 scale = default(Vector3);
        // Until SetupAspect has set a positive GUI scale, the design size is stretched over the
        // whole screen without keeping its aspect.
        if (0 >= itsGuiScale)
		{
            position = Vector3.zero;
            rotation = Quaternion.Euler(0, 0, theAngle);
            scale = new Vector3(1f * Screen.width / itsStandardSize.x, 1f * Screen.height / itsStandardSize.y, 1) * theSize;
        }
        else
		{
            position = Vector3.Scale(itsCurrentSize, itsGuiOffset + Vector2.Scale(thePosition, itsGuiView));
            rotation = Quaternion.Euler(0, 0, theAngle);
            scale = new Vector3(itsGuiScale, itsGuiScale, 1) * theSize;
        }
        return Matrix4x4.TRS(position, rotation, scale);
    }
}
