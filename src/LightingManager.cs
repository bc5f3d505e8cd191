/*
 * Fades a light to zero and back up to the intensity it had at Awake, at 2 units per second, so a
 * base of 1 takes half a second each way.
 */
using System;
using UnityEngine;

[Serializable]
public class LightingManager : MonoBehaviour
{
    private Light itsLight;

    private float itsBaseIntensity;
    private float itsIntensity;

    private int itsPhase;

    public virtual void Awake()
    {
        itsLight = GetComponent<Light>();

        itsBaseIntensity = itsLight.intensity;
        itsIntensity = itsBaseIntensity;

        itsPhase = 0;
    }

    public virtual void Update()
    {
        switch (itsPhase)
        {
            case 1:
                itsIntensity -= 2 * Time.deltaTime;
                if (!(0 < itsIntensity))
                {
                    itsIntensity = 0;
                    itsPhase = 2;
                }

                itsLight.intensity = itsIntensity;
                break;
            case 3:
                itsIntensity += 2 * Time.deltaTime;
                if (!(itsBaseIntensity > itsIntensity))
                {
                    itsIntensity = itsBaseIntensity;
                    itsPhase = 0;
                }

                itsLight.intensity = itsIntensity;
                break;
            default: break;
        }
    }

    /// <summary>
    /// A dim request acts only at full brightness and an undim request only when fully dark.
    /// Requests made during a fade are dropped, so callers check RefPhase (0 full, 1 dimming, 2
    /// dark, 3 brightening).
    /// </summary>
    public virtual void SetDim(bool theValue)
    {
        if (theValue)
        {
            if (0 == itsPhase)
                itsPhase = 1;
        }
        else
        {
            if (2 == itsPhase)
                itsPhase = 3;
        }
    }

    public virtual int RefPhase()
    {
        return itsPhase;
    }
}
