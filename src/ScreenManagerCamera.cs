/*
 * Fits one camera's viewport into the area that ScreenManager keeps at the design aspect. The rect
 * set on the camera is kept as a base, and ChangeAspect nests it inside a letterboxed or
 * pillarboxed full-screen rect. ScreenManager calls ChangeAspect on resize, and Start reads its
 * shared scale.
 */
using UnityEngine;
using System;

[Serializable]
public class ScreenManagerCamera : MonoBehaviour
{
    private Camera itsCamera;
    private Rect itsCameraRect;
    private Rect itsBaseRect;
    private float itsAspectScale;

	public virtual void Awake()
	{
        itsCamera = GetComponent<Camera>();
        itsCameraRect = itsCamera.rect;
        itsBaseRect = itsCameraRect;
    }
	
	public virtual void Start()
	{
        itsAspectScale = ScreenManager.GetAspectScale();
        ChangeAspect(itsAspectScale);
    }
	
	public virtual void ChangeRect(Rect theValue)
	{
        // Reapplying the last scale makes the new base take effect at once.
        itsBaseRect = theValue;
        ChangeAspect(itsAspectScale);
    }

    public virtual void ChangeAspect(float theScale)
	{
        itsAspectScale = theScale;
        if (itsAspectScale == 1)
		{
            itsCameraRect = itsBaseRect;
        }
        else
		{
            // A scale of 1.333 gives width 0.75 and x 0.125, and a scale of 0.75 gives height 0.75
            // and y 0.125.
            if (1 < itsAspectScale)
			{
                itsCameraRect.y = 0;
                itsCameraRect.height = 1;
                itsCameraRect.width = 1 / itsAspectScale;
                itsCameraRect.x = (1 - itsCameraRect.width) / 2;
            }
            else
			{
                itsCameraRect.x = 0;
                itsCameraRect.width = 1;
                itsCameraRect.height = itsAspectScale;
                itsCameraRect.y = (1 - itsCameraRect.height) / 2;
            }
            // In the 1.333 case a base of (0.5, 0, 0.5, 1) becomes x = 0.125 + 0.5*0.75 = 0.5 with
            // width 0.375, the right half of the fitted area.
            if (itsBaseRect != new Rect(0, 0, 1, 1))
			{
                itsCameraRect.x = itsCameraRect.x + itsBaseRect.x * itsCameraRect.width;
                itsCameraRect.y = itsCameraRect.y + itsBaseRect.y * itsCameraRect.height;
                itsCameraRect.width = itsCameraRect.width * itsBaseRect.width;
                itsCameraRect.height = itsCameraRect.height * itsBaseRect.height;
            }
        }
        itsCamera.rect = itsCameraRect;
    }
}
