/*
 * Every 0.2 s, watches whether the object has turned upside down (phase 1). Once it is upright
 * again, it returns to phase 0 and sets its local height to the Awake value plus a random offset
 * within ±0.0005, keeping x and z.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class BlockAdjuster : MonoBehaviour
{
    private Transform itsTransform;
    private float itsBasePosition;
    private int itsPhase;

    public virtual void Awake()
    {
        itsTransform = transform;
        itsBasePosition = itsTransform.localPosition.y;
        itsPhase = 0;
    }

    public virtual IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);

            switch (itsPhase)
            {
                case 0:
                    // A negative up.y means the local up axis points below horizontal.
                    if (itsTransform.up.y < 0)
                        itsPhase = 1;
                    break;
                default:
                    if (0 < itsTransform.up.y)
                    {
                        itsPhase = 0;

                        var theLocalPosition = itsTransform.localPosition;

                        itsTransform.localPosition
                            = new Vector3(theLocalPosition.x,
                                                         itsBasePosition + UnityEngine.Random.Range(-0.0005f, 0.0005f),
                                                         theLocalPosition.z);
                    }
                    break;
            }
        }
    }
}
