/*
 * Turns a drum about its z axis each physics step through five phases, moving a cap pivot and
 * switching two blocker colliders alongside. Phase 0 levels the drum upright and opens the cap.
 * Ready closes the cap, spins one forward turn and rocks the drum back onto its side, which gives
 * phase 2. From phase 2, Turn makes a full turn and then opens and shuts the cap once, while Rest
 * rolls the drum back upright into phase 0. Ready, Turn and Rest are ignored in other phases, so
 * callers poll IsOperationAvail or RefPhase.
 */
using System;
using UnityEngine;

[Serializable]
public class DrumMotor : MonoBehaviour
{
    public Transform itsCapPivotTransform;
    public Collider itsBlockColliderR;
    public Collider itsBlockColliderL;

    private Transform itsTransform;
    private Rigidbody itsRigidbody;

    private int itsPhase;
    /// <summary>
    /// Step counter within one spin; it returns to 0 when the spin ends.
    /// </summary>
    private int itsRotatePhase;
    /// <summary>
    /// Cap states: 0 shut, 1 opening, 2 open, 3 closing.
    /// </summary>
    private int itsCapPhase;

    private float itsForwardSpeed;
    private float itsBackwardSpeed;

    private Vector3 itsForwardVector;
    private Vector3 itsBackwardVector;
    private Vector3 itsCapForwardVector;
    private Vector3 itsCapBackwardVector;

    public virtual void Awake()
    {
        itsTransform = transform;
        itsRigidbody = GetComponent<Rigidbody>();

        itsPhase = 0;
        itsRotatePhase = 0;
        itsCapPhase = 0;

        // Degrees per second: each step adds speed × Time.deltaTime to the z angle, e.g. 60 × 0.02
        // = 1.2° at a 0.02 s step.
        itsForwardSpeed = 60;
        itsBackwardSpeed = -60;

        // At 25°/s, opening the cap to 12.5° takes about half a second.
        itsCapForwardVector = Vector3.forward * 25;
        itsCapBackwardVector = Vector3.forward * -25;
    }

    public virtual void FixedUpdate()
    {
        var theEulerAngles = default(Vector3);

        switch (itsPhase)
        {
            case 0:
                // Because up.x equals -sin(z), adding up.x × 100 × dt drives z back toward 0 and
                // settles the drum upright; e.g. up.x 0.5 at a 0.02 s step adds 1°.
                itsRigidbody.MoveRotation(Quaternion.Euler(Vector3.forward
                                              * (itsTransform.eulerAngles.z + itsTransform.up.x * 100 * Time.deltaTime)));
                switch (itsCapPhase)
                {
                    case 0:
                        itsCapPhase = 1;
                        break;
                    case 1:

                        itsCapPivotTransform.Rotate(itsCapForwardVector * Time.deltaTime);

                        // The opening is clamped at 12.5°, and the blockers stay off while the cap
                        // is open in phase 0.
                        if (12.5f < itsCapPivotTransform.localEulerAngles.z)
                        {
                            theEulerAngles = itsCapPivotTransform.localEulerAngles;

                            theEulerAngles.z = 12.5f;

                            itsCapPivotTransform.localEulerAngles = theEulerAngles;

                            itsBlockColliderR.enabled = false;
                            itsBlockColliderL.enabled = false;

                            itsCapPhase = 2;
                        }

                        break;
                    default: break;
                }

                break;
            case 1:

                // On Ready the cap is still open (capPhase 2), so cases 2 and 3 first re-enable
                // the blockers and close the cap; the drum spins only once capPhase is back at 0.
                switch (itsCapPhase)
                {
                    case 0:
                        if (itsRotatePhase < 3)
                            itsRigidbody.MoveRotation(Quaternion.Euler(Vector3.forward
                                                          * (itsTransform.eulerAngles.z + itsForwardSpeed * Time.deltaTime)));
                        else
                            itsRigidbody.MoveRotation(Quaternion.Euler(Vector3.forward
                                               * (itsTransform.eulerAngles.z + itsBackwardSpeed * 0.5f * Time.deltaTime)));

                        // These checks follow one forward turn from upright: past 90° (up.y < 0),
                        // past 180° (up.x > 0), then within about 45° of upright (up.y > 0.7). The
                        // drum then backs up at 30°/s until up.y < 0.05, about 273°, where up
                        // points almost along +x.
                        switch (itsRotatePhase)
                        {
                            case 0:
                                if (itsTransform.up.y < 0)
                                    itsRotatePhase = 1;
                            break;
                            case 1:
                                if (0 < itsTransform.up.x)
                                    itsRotatePhase = 2;
                            break;
                            case 2:
                                if (0.7f < itsTransform.up.y)
                                    itsRotatePhase = 3;
                            break;
                            case 3:
                                if (itsTransform.up.y < 0.05f)
                                {
                                    itsRotatePhase = 0;

                                    itsPhase = 2;
                                }

                            break;
                            default: break;
                        }

                        break;
                    case 2:
                       
                        itsBlockColliderR.enabled = true;
                        itsBlockColliderL.enabled = true;

                        itsCapPhase = 3;
                        break;
                    case 3:
                      
                        itsCapPivotTransform.Rotate(itsCapBackwardVector * Time.deltaTime);

                        // Closing carries the angle below 0, where localEulerAngles wraps to just
                        // under 360; any value above 180 marks that crossing and is snapped to 0.
                        if (180 < itsCapPivotTransform.localEulerAngles.z)
                        {
                            theEulerAngles = itsCapPivotTransform.localEulerAngles;

                            theEulerAngles.z = 0;

                            itsCapPivotTransform.localEulerAngles = theEulerAngles;

                            itsCapPhase = 0;
                        }

                        break;
                    default: break;
                }

                break;
            case 2:

                // Holds the drum on its side with up.y at 0 (z near 270°). Above that it backs off
                // at 12°/s; below it turns forward in proportion to up.y, e.g. up.y -0.1 at a 0.02
                // s step adds 0.2°.
                if (0 < itsTransform.up.y)
                    itsRigidbody.MoveRotation(Quaternion.Euler(Vector3.forward
                               * (itsTransform.eulerAngles.z + itsBackwardSpeed * 0.2f * Time.deltaTime)));
                else
                    itsRigidbody.MoveRotation(Quaternion.Euler(Vector3.forward
                               * (itsTransform.eulerAngles.z + itsTransform.up.y * -100 * Time.deltaTime)));

                // capPhase 1 is set at the end of a Turn: the cap opens to 12.5°, stays one step
                // in case 2, then closes, and the blockers come back on once it is shut.
                switch (itsCapPhase)
                {
                    case 1:
                     
                        itsCapPivotTransform.Rotate(itsCapForwardVector * Time.deltaTime);

                        if (12.5f < itsCapPivotTransform.localEulerAngles.z)
                        {
                            theEulerAngles = itsCapPivotTransform.localEulerAngles;

                            theEulerAngles.z = 12.5f;

                            itsCapPivotTransform.localEulerAngles = theEulerAngles;

                            itsCapPhase = 2;
                        }

                        break;
                    case 2:

                        itsCapPhase = 3;
                        break;
                    case 3:
                
                        itsCapPivotTransform.Rotate(itsCapBackwardVector * Time.deltaTime);

                        if (180 < itsCapPivotTransform.localEulerAngles.z)
                        {
                            theEulerAngles = itsCapPivotTransform.localEulerAngles;

                            theEulerAngles.z = 0;

                            itsCapPivotTransform.localEulerAngles = theEulerAngles;

                            itsBlockColliderR.enabled = true;
                            itsBlockColliderL.enabled = true;

                            itsCapPhase = 0;
                        }

                        break;
                    default: break;
                }

                break;
            case 3:
                itsRigidbody.MoveRotation(Quaternion.Euler(Vector3.forward
                                              * (itsTransform.eulerAngles.z + itsForwardSpeed * Time.deltaTime)));

                // Starting from the side (up along +x), these checks follow one full forward turn:
                // past upright (up.x < 0), past 90° (up.y < 0), past 180° (up.x > 0). Reaching
                // up.y > 0.2, about 11° past the side position, hands back to phase 2 with the
                // blockers off and the cap set to open.
                switch (itsRotatePhase)
                {
                    case 0:
                        if (itsTransform.up.x < 0)
                            itsRotatePhase = 1;
                        break;
                    case 1:
                        if (itsTransform.up.y < 0)
                            itsRotatePhase = 2;
                        break;
                    case 2:
                        if (0 < itsTransform.up.x)
                            itsRotatePhase = 3;
                        break;
                    case 3:
                        if (0.2f < itsTransform.up.y)
                        {
                            itsRotatePhase = 0;

                            itsBlockColliderR.enabled = false;
                            itsBlockColliderL.enabled = false;
                            itsCapPhase = 1;

                            itsPhase = 2;
                        }

                        break;
                    default: break;
                }

                // This switch only finishes a closing already under way; the capPhase 1 set above
                // is handled by phase 2 on the next step.
                switch (itsCapPhase)
                {
                    case 2:
                      
                        itsBlockColliderR.enabled = true;
                        itsBlockColliderL.enabled = true;

                        itsCapPhase = 3;
                        break;
                    case 3:
                        
                        itsCapPivotTransform.Rotate(itsCapBackwardVector * Time.deltaTime);

                        if (180 < itsCapPivotTransform.localEulerAngles.z)
                        {
                            theEulerAngles = itsCapPivotTransform.localEulerAngles;

                            theEulerAngles.z = 0;

                            itsCapPivotTransform.localEulerAngles = theEulerAngles;

                            itsCapPhase = 0;
                        }

                        break;
                    default: break;
                }

                break;
            case 4:
                itsRigidbody.MoveRotation(Quaternion.Euler(Vector3.forward
                                              * (itsTransform.eulerAngles.z + itsForwardSpeed * Time.deltaTime)));

                // Rolls forward from the side until up.x < 0.03, about 1.7° short of upright, and
                // phase 0 finishes the levelling.
                if (itsTransform.up.x < 0.03f)
                    itsPhase = 0;

                switch (itsCapPhase)
                {
                    case 2:
                     
                        itsBlockColliderR.enabled = true;
                        itsBlockColliderL.enabled = true;

                        itsCapPhase = 3;
                        break;
                    case 3:
                
                        itsCapPivotTransform.Rotate(itsCapBackwardVector * Time.deltaTime);

                        if (180 < itsCapPivotTransform.localEulerAngles.z)
                        {
                            theEulerAngles = itsCapPivotTransform.localEulerAngles;

                            theEulerAngles.z = 0;

                            itsCapPivotTransform.localEulerAngles = theEulerAngles;

                            itsCapPhase = 0;
                        }

                        break;
                    default: break;
                }

                break;
            default: break;
        }
    }

    public virtual void Ready()
    {
        if (0 == itsPhase)
            itsPhase = 1;
    }

    public virtual void Rest()
    {
        if (2 == itsPhase)
            itsPhase = 4;
    }

    public virtual void Turn()
    {
        if (2 == itsPhase)
            itsPhase = 3;
    }

    public virtual int RefPhase()
    {
        return itsPhase;
    }

    /// <summary>
    /// True only when the drum rests on its side (phase 2) with the cap fully shut and no cap
    /// movement still running.
    /// </summary>
    public virtual bool IsOperationAvail()
    {
        var theStatusFlag = (2 == itsPhase);
        if (theStatusFlag)
        {
            theStatusFlag = (0 == itsCapPhase);
        }

        return theStatusFlag;
    }
}
