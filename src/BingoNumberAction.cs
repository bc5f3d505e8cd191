/*
 * Moves one numbered ball between phases: 0 parked at its start point, 1 loose in the field under
 * gravity, 2 held with heavy damping, 3 captured, 4 parked one unit to its right. The Go methods
 * and ReenterField change phase and placement. Trigger contacts either report a capture to the
 * owner or drop the ball back into the field. A per-ball coroutine relocates balls that report
 * speed yet have not moved. Owner and sound source are static and shared by every ball, so
 * SetOwner must run before any capture.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class BingoNumberAction : MonoBehaviour
{
    public int itsNumber;
    [NonSerialized] private static MasterController itsOwner;
    [NonSerialized] private static AudioSource itsAudio;
    private Transform itsTransform;
    private Rigidbody itsRigidbody;

    private Vector3 itsInitialPosition;
    private Vector3 itsStandbyPosition;
    private int itsPhase;

    public virtual void Awake()
    {
        itsTransform = transform;
        itsRigidbody = GetComponent<Rigidbody>();

        itsInitialPosition = itsTransform.position;
        itsStandbyPosition = itsInitialPosition + Vector3.right;

        itsPhase = 0;

        itsRigidbody.useGravity = false;
        itsRigidbody.isKinematic = true;
        itsRigidbody.mass = 10;
        itsRigidbody.drag = 3;
        itsRigidbody.angularDrag = 1;
        itsRigidbody.sleepThreshold = 0.1f;

        // The small z entry lets contacts spin the ball mainly about z, while turns about x and y
        // are strongly resisted.
        itsRigidbody.inertiaTensor = new Vector3(1.0f, 1.0f, 0.0032f);

        // insideUnitCircle yields a Vector2 that widens with z = 0, and scaling leaves an x/y
        // offset of at most 0.0002, so each ball's mass centre sits slightly off-centre at random.
        itsRigidbody.centerOfMass = Vector3.Scale(UnityEngine.Random.insideUnitCircle, new Vector3(0.0002f, 0.0002f, 0.0f));

        // Offsets form a 10-column grid: for number 23, 22 % 10 gives u 0.2 and 22 / 10 gives v
        // -0.2; number 1 sits at the zero offset and needs no call.
        if (1 != itsNumber)
            GetComponent<UvShifter>().ShiftUv(0.1f * ((itsNumber - 1) % 10), -0.1f * ((itsNumber - 1) / 10));
    }

    public virtual void Start()
    {
        // Only the first ball to start looks up its parent's AudioSource; later balls reuse the
        // static field.
        if (!itsAudio)
            itsAudio = itsTransform.parent.GetComponent<AudioSource>();
        StartCoroutine(PhysicTest());
    }

    public virtual void OnTriggerEnter(Collider theTrigger)
    {
        switch (itsPhase)
        {
            case 1:
                // A capture moves the ball to phase 3, where triggers are ignored, so CatchNumber
                // fires once until GoHome or GoField resets the phase.
                if (theTrigger.name == "Capture")
                {
                    itsPhase = 3;
                    itsOwner.CatchNumber(itsNumber);
                }
                else
                {
                    GoBackField();
                }

                break;
            // A held ball touching any trigger is dropped back into the field but stays in phase
            // 2, so it cannot be captured until GoFree.
            case 2:
                GoBackField();
                break;
            default: break;
        }
    }

    public virtual void OnCollisionEnter(Collision theCollision)
    {
        BingoNumberAction theNumberAction = null;

        // Both balls in a contact get this call, but only the higher-numbered one plays, so each
        // ball-ball hit sounds once and equal numbers stay silent; fast hits on anything else
        // always play.
        if (0.7f < theCollision.relativeVelocity.magnitude)
        {
            theNumberAction = theCollision.transform.GetComponent<BingoNumberAction>();
            if (theNumberAction)
            {
                if (theNumberAction.itsNumber < itsNumber)
                    itsAudio.Play();
            }
            else
            {
                itsAudio.Play();
            }
        }
    }

    public virtual void GoBackField()
    {
        var theOrigin = default(Vector3);
        var theHitInfo = default(RaycastHit);

        itsRigidbody.velocity = Vector3.zero;
        itsRigidbody.useGravity = false;
        itsRigidbody.isKinematic = true;

        theOrigin = new Vector3(UnityEngine.Random.Range(-0.15f, 0.15f), 0.15f, 0.0f);

        // A sphere of radius 0.022 is swept down up to 0.3 from a random point at height 0.15. On
        // a hit the ball ends 0.05 above where the sphere touched, e.g. a hit at distance 0.2 puts
        // it at y 0.0; with no hit it starts from the origin itself.
        if (Physics.SphereCast(theOrigin, 0.022f, -Vector3.up, out theHitInfo, 0.3f))
            itsRigidbody.position = theOrigin - Vector3.up * (theHitInfo.distance - 0.05f);
        else itsRigidbody.position = theOrigin;

        itsRigidbody.isKinematic = false;
        itsRigidbody.useGravity = true;
    }

    public virtual void GoField()
    {
        itsPhase = 1;

        itsRigidbody.position = new Vector3(UnityEngine.Random.Range(-0.02f, 0.02f), 0.41f, 0.0f);
        itsRigidbody.isKinematic = false;
        itsRigidbody.useGravity = true;
    }

    public virtual void GoStandby()
    {
        switch (itsPhase)
        {
            case 1:
                itsRigidbody.velocity = Vector3.zero;
                itsRigidbody.useGravity = false;
                itsRigidbody.isKinematic = true;
                itsRigidbody.position = itsStandbyPosition;
                itsRigidbody.rotation = Quaternion.identity;

                itsPhase = 4;
                break;
            case 2:
                GoFree();

                itsRigidbody.velocity = Vector3.zero;
                itsRigidbody.useGravity = false;
                itsRigidbody.isKinematic = true;
                itsRigidbody.position = itsStandbyPosition;
                itsRigidbody.rotation = Quaternion.identity;

                itsPhase = 4;
                break;
            default: break;
        }
    }

    public virtual bool ReenterField()
    {
        var isReentered = false;

        if (4 == itsPhase)
        {
            itsPhase = 1;

            itsRigidbody.position = new Vector3(UnityEngine.Random.Range(-0.02f, 0.02f), 0.41f, 0.0f);
            itsRigidbody.isKinematic = false;
            itsRigidbody.useGravity = true;

            isReentered = true;
        }

        return isReentered;
    }

    public virtual void GoHome()
    {
        if (0 != itsPhase)
        {
            // A held ball first gets normal drag back, as in GoStandby, so it leaves home with
            // phase-1 damping.
            GoFree();

            itsPhase = 0;

            itsRigidbody.velocity = Vector3.zero;
            itsRigidbody.useGravity = false;
            itsRigidbody.isKinematic = true;
            itsRigidbody.position = itsInitialPosition;
            itsRigidbody.rotation = Quaternion.identity;
        }
    }

    public virtual void GoHold()
    {
        if (1 == itsPhase)
        {
            itsPhase = 2;
            itsRigidbody.drag = 10;
            itsRigidbody.angularDrag = 100;
            // Drag 10 and angular drag 100 damp a held ball strongly, and Sleep stops it until
            // something wakes it; GoFree restores the Awake values.
            itsRigidbody.Sleep();
        }
    }

    public virtual void GoFree()
    {
        if (2 == itsPhase)
        {
            itsPhase = 1;
            itsRigidbody.drag = 3;
            itsRigidbody.angularDrag = 1;
        }
    }

    public static void SetOwner(MasterController theOwner)
    {
        itsOwner = theOwner;
    }

    private IEnumerator PhysicTest()
    {
        var theLastPosition = default(Vector3);
        var theNextPosition = default(Vector3);
        Collider[] theColliders = null;
        Rigidbody theRigidbody = null;
        var theTestFlag = default(bool);

        theLastPosition = itsRigidbody.position;

        // The delay grows with the number, e.g. 1.5 s for ball 40, so different balls run their
        // checks at different moments.
        yield return new WaitForSeconds(1 + itsNumber * 0.0125f);

        while (true)
        {
            theNextPosition = itsRigidbody.position;

            // A ball that moved less than 0.0001 over a second yet reports more than 0.1 speed
            // counts as lodged; only field and held balls are checked.
            if ((theNextPosition - theLastPosition).magnitude < 0.0001f
                && 0.1f < itsRigidbody.velocity.magnitude
                && (itsPhase == 1 || itsPhase == 2))
            {
                theColliders = Physics.OverlapSphere(theNextPosition, 0.05f);
                foreach (Collider theCollider in theColliders)
                {
                    theTestFlag = false;
                    theRigidbody = theCollider.GetComponent<Rigidbody>();

                    // The overlap includes this ball's own collider, hence the self test; a
                    // neighbour centre within 0.03 triggers one relocation and ends the scan.
                    if (theRigidbody && theRigidbody != itsRigidbody
                        && (theRigidbody.position - theNextPosition).magnitude < 0.03f)
                    {
                        theTestFlag = true;

                        GoBackField();

                        if (Application.isEditor)
                        {
                            print("Physic error " + itsNumber + " "
                                  + (theRigidbody.position - theNextPosition).magnitude);
                        }
                    }

                    if (theTestFlag)
                        break;
                }
            }

            theLastPosition = theNextPosition;

            yield return new WaitForSeconds(1);
        }
    }
}
