// Stand-in for the Unity engine's physics (Rigidbody, Collider, SphereCollider, BoxCollider,
// Collision, RaycastHit, Physics): gravity, drag, sleep and contact messages, with no contact
// response; Engine.Step runs it once a frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public float mass = 1, drag, angularDrag = 0.05f, sleepThreshold = 0.005f;
		public Vector3 inertiaTensor, centerOfMass;
		internal Vector3 itsVelocity;
		internal bool isSleeping;
		internal Quaternion? itsMoveRotation;
		private bool isKinematicBody;

		/// Setting the position, the velocity or isKinematic wakes the body.
		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value;	isSleeping = false; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public Vector3 velocity
		{
			get { return itsVelocity; }
			set { itsVelocity = value;	isSleeping = false; }
		}

		public bool isKinematic
		{
			get { return isKinematicBody; }
			set { isKinematicBody = value;	isSleeping = false; }
		}

		/// Taken at the next physics step.
		public void MoveRotation(Quaternion theRotation)
		{	itsMoveRotation = theRotation;	}

		public void Sleep()
		{
			itsVelocity = Vector3.zero;
			isSleeping = true;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// The point of this shape nearest to the given one.
		internal virtual Vector3 ClosestPoint(Vector3 thePoint)
		{	return transform.position;	}

		/// How far the shape reaches from its position.
		internal virtual float Reach()
		{	return 0;	}

		internal bool Touches(Vector3 theCenter, float theRadius)
		{	return (ClosestPoint(theCenter) - theCenter).magnitude < theRadius;	}

		internal bool Touches(Collider theOther)
		{
			if (this is SphereCollider theSphere)	return theOther.Touches(transform.position, theSphere.radius);
			if (theOther is SphereCollider theOtherSphere)	return Touches(theOther.transform.position, theOtherSphere.radius);
			Vector3 theGap = transform.position - theOther.transform.position;
			Vector3 theReach = (((BoxCollider)this).size + ((BoxCollider)theOther).size) * 0.5f;
			return Math.Abs(theGap.x) < theReach.x && Math.Abs(theGap.y) < theReach.y && Math.Abs(theGap.z) < theReach.z;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float Reach()
		{	return radius;	}

		internal override Vector3 ClosestPoint(Vector3 thePoint)
		{
			Vector3 theCenter = transform.position, theOffset = thePoint - theCenter;
			float theDistance = theOffset.magnitude;
			return theDistance <= radius ? thePoint : theCenter + theOffset * (radius / theDistance);
		}
	}

	/// Axis-aligned, size in world units.
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override float Reach()
		{	return size.magnitude / 2;	}

		internal override Vector3 ClosestPoint(Vector3 thePoint)
		{
			Vector3 theCenter = transform.position, theHalf = size * 0.5f;
			return new Vector3(Math.Clamp(thePoint.x, theCenter.x - theHalf.x, theCenter.x + theHalf.x),
			                   Math.Clamp(thePoint.y, theCenter.y - theHalf.y, theCenter.y + theHalf.y),
			                   Math.Clamp(thePoint.z, theCenter.z - theHalf.z, theCenter.z + theHalf.z));
		}
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public Transform transform;
	}

	public struct RaycastHit
	{
		public float distance;
	}

	public static class Physics
	{
		private const float Gravity = -9.81f;
		private static HashSet<(Collider, Collider)> itsTouching = new HashSet<(Collider, Collider)>();

		/// Sweeps the sphere along the (unit) direction in steps of 0.001; colliders that it touches
		/// at the start are not hit, as in the engine.
		public static bool SphereCast(Vector3 theOrigin, float theRadius, Vector3 theDirection, out RaycastHit theHitInfo, float theMaxDistance)
		{
			theHitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (Collider theCollider in Live())
			{
				if (theCollider.Touches(theOrigin, theRadius))	continue;
				for (float theDistance = 0; theDistance <= Math.Min(theMaxDistance, theHitInfo.distance); theDistance += 0.001f)
				{
					if (theCollider.Touches(theOrigin + theDirection * theDistance, theRadius))
					{
						theHitInfo.distance = theDistance;
						break;
					}
				}
			}
			return theHitInfo.distance != float.MaxValue;
		}

		public static Collider[] OverlapSphere(Vector3 thePosition, float theRadius)
		{	return Live().Where(theCollider => theCollider.Touches(thePosition, theRadius)).ToArray();	}

		private static List<Collider> Live()
		{	return Engine.Components().OfType<Collider>().Where(theCollider => theCollider.enabled).ToList();	}

		internal static void Reset()
		{	itsTouching.Clear();	}

		/// One fixed step: kinematic turns, then falling bodies, then the contacts that began.
		internal static void Step(float theTime)
		{
			foreach (Rigidbody theBody in Engine.Components().OfType<Rigidbody>())
			{
				if (theBody.itsMoveRotation.HasValue)
				{	theBody.transform.rotation = theBody.itsMoveRotation.Value;	theBody.itsMoveRotation = null;	}
				if (!theBody.isKinematic && !theBody.isSleeping && theBody.useGravity)
				{
					theBody.itsVelocity = (theBody.itsVelocity + new Vector3(0, Gravity * theTime, 0)) * (1 / (1 + theBody.drag * theTime));
					theBody.transform.position = theBody.transform.position + theBody.itsVelocity * theTime;
				}
			}

			// A rigidbody's collider that starts to touch another: a trigger message to it when
			// either is a trigger, else a collision message when one of the bodies moves freely.
			List<Collider> theColliders = Live();
			Vector3[] theCenters = theColliders.Select(theCollider => theCollider.transform.position).ToArray();
			float[] theReaches = theColliders.Select(theCollider => theCollider.Reach()).ToArray();
			HashSet<(Collider, Collider)> theTouching = new HashSet<(Collider, Collider)>();
			for (int theIndex = 0; theIndex < theColliders.Count; theIndex++)
			{
				Collider theCollider = theColliders[theIndex];
				Rigidbody theBody = theCollider.GetComponent<Rigidbody>();
				if (!theBody)	continue;
				for (int theOtherIndex = 0; theOtherIndex < theColliders.Count; theOtherIndex++)
				{
					Collider theOther = theColliders[theOtherIndex];
					if (theOther == theCollider || theReaches[theIndex] + theReaches[theOtherIndex] <= (theCenters[theIndex] - theCenters[theOtherIndex]).magnitude
					||	!theCollider.Touches(theOther) || !theTouching.Add((theCollider, theOther)) || itsTouching.Contains((theCollider, theOther)))	continue;
					Rigidbody theOtherBody = theOther.GetComponent<Rigidbody>();
					if (theCollider.isTrigger || theOther.isTrigger)
					{	Engine.Send(theCollider.gameObject, "OnTriggerEnter", theOther);	}
					else if (!theBody.isKinematic || (theOtherBody && !theOtherBody.isKinematic))
					{
						Vector3 theOtherVelocity = theOtherBody ? theOtherBody.velocity : Vector3.zero;
						Engine.Send(theCollider.gameObject, "OnCollisionEnter",
						            new Collision { relativeVelocity = theBody.velocity - theOtherVelocity, transform = theOther.transform });
					}
				}
			}
			itsTouching = theTouching;
		}
	}
}
