/*
 * Tilts a linked part on mouse press and sends this button's command to the owner on release, but
 * only if the owner reports buttons available at both moments.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonAction : MonoBehaviour
{
    public MasterController itsOwner;
    public Transform itsLink;
    public int itsCommand;

    private int itsPhase;
    private Quaternion itsNormalRotation;
    private Quaternion itsActiveRotation;

    public virtual void Awake()
    {
        itsPhase = 0;
        itsNormalRotation = Quaternion.identity;
        itsActiveRotation = Quaternion.Euler(-12, 0, 0);
    }

    public virtual void OnMouseDown()
    {
        if (0 == itsPhase
            && itsOwner.IsButtonAvail())
        {
            // The rotation set here is a world rotation, not one relative to a parent.
            itsLink.rotation = itsActiveRotation;

            itsPhase = 1;
        }
    }

    public virtual void OnMouseExit()
    {
        // Dragging off the button while pressed sets phase 2, so the release sends nothing;
        // OnMouseUp then resets to 0.
        if (1 == itsPhase)
        {
            itsLink.rotation = itsNormalRotation;

            itsPhase = 2;
        }
    }

    public virtual void OnMouseUp()
    {
        if (1 == itsPhase)
        {
            itsLink.rotation = itsNormalRotation;

            if (itsOwner.IsButtonAvail())
                itsOwner.ButtonCommand(itsCommand);
        }

        itsPhase = 0;
    }
}
