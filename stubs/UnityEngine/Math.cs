// Stand-in for the Unity engine's math types (Vector2, Vector3, Quaternion, Matrix4x4, Rect, Mathf,
// Random): only the members that the scripts and the example call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{	this.x = x;	this.y = y;	}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }

		public static Vector2 Scale(Vector2 a, Vector2 b)
		{	return new Vector2(a.x * b.x, a.y * b.y);	}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{	return new Vector2(a.x + b.x, a.y + b.y);	}

		public static implicit operator Vector3(Vector2 v)
		{	return new Vector3(v.x, v.y, 0);	}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{	this.x = x;	this.y = y;	this.z = z;	}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float magnitude
		{	get { return (float)Math.Sqrt(x * x + y * y + z * z); }	}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{	return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);	}

		internal static Vector3 Cross(Vector3 a, Vector3 b)
		{	return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);	}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{	return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);	}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{	return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);	}

		public static Vector3 operator -(Vector3 a)
		{	return new Vector3(-a.x, -a.y, -a.z);	}

		public static Vector3 operator *(Vector3 a, float d)
		{	return new Vector3(a.x * d, a.y * d, a.z * d);	}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{	this.x = x;	this.y = y;	this.z = z;	this.w = w;	}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion Euler(float x, float y, float z)
		{	return Euler(new Vector3(x, y, z));	}

		/// The engine's order: about z, then x, then y.
		public static Quaternion Euler(Vector3 theEuler)
		{	return AngleAxis(theEuler.y, Vector3.up) * AngleAxis(theEuler.x, Vector3.right) * AngleAxis(theEuler.z, Vector3.forward);	}

		private static Quaternion AngleAxis(float theDegrees, Vector3 theAxis)
		{
			double theHalf = theDegrees * Math.PI / 360;
			Vector3 theVector = theAxis * (float)Math.Sin(theHalf);
			return new Quaternion(theVector.x, theVector.y, theVector.z, (float)Math.Cos(theHalf));
		}

		public static Quaternion Inverse(Quaternion q)
		{	return new Quaternion(-q.x, -q.y, -q.z, q.w);	}

		/// Angles read back in [0, 360), for the same order as Euler.
		public Vector3 eulerAngles
		{
			get
			{
				double m00 = 1 - 2 * (y * y + z * z), m02 = 2 * (x * z + w * y), m10 = 2 * (x * y + w * z);
				double m11 = 1 - 2 * (x * x + z * z), m12 = 2 * (y * z - w * x), m20 = 2 * (x * z - w * y);
				double m22 = 1 - 2 * (x * x + y * y);
				double theX = Math.Asin(Math.Clamp(-m12, -1, 1));
				if (Math.Abs(m12) < 0.99999)
				{	return new Vector3(Degrees(theX), Degrees(Math.Atan2(m02, m22)), Degrees(Math.Atan2(m10, m11)));	}
				return new Vector3(Degrees(theX), Degrees(Math.Atan2(-m20, m00)), 0);
			}
			set { this = Euler(value); }
		}

		private static float Degrees(double theRadians)
		{
			float theDegrees = (float)((theRadians * 180 / Math.PI + 360) % 360);
			return theDegrees < 360 ? theDegrees : 0;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 theAxis = new Vector3(q.x, q.y, q.z);
			Vector3 theTwice = Vector3.Cross(theAxis, v) * 2;
			return v + theTwice * q.w + Vector3.Cross(theAxis, theTwice);
		}
	}

	public struct Matrix4x4
	{
		private Vector3 itsColumn0, itsColumn1, itsColumn2, itsPosition;

		public static Matrix4x4 identity { get { return TRS(Vector3.zero, Quaternion.identity, Vector3.one); } }

		public static Matrix4x4 TRS(Vector3 thePosition, Quaternion theRotation, Vector3 theScale)
		{
			Matrix4x4 theMatrix = new Matrix4x4();
			theMatrix.itsColumn0 = theRotation * new Vector3(theScale.x, 0, 0);
			theMatrix.itsColumn1 = theRotation * new Vector3(0, theScale.y, 0);
			theMatrix.itsColumn2 = theRotation * new Vector3(0, 0, theScale.z);
			theMatrix.itsPosition = thePosition;
			return theMatrix;
		}

		public Vector3 MultiplyPoint3x4(Vector3 thePoint)
		{	return itsColumn0 * thePoint.x + itsColumn1 * thePoint.y + itsColumn2 * thePoint.z + itsPosition;	}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{	this.x = x;	this.y = y;	this.width = width;	this.height = height;	}

		public static bool operator ==(Rect a, Rect b)
		{	return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;	}

		public static bool operator !=(Rect a, Rect b)
		{	return !(a == b);	}

		public override bool Equals(object theOther)
		{	return theOther is Rect theRect && theRect == this;	}

		public override int GetHashCode()
		{	return (x, y, width, height).GetHashCode();	}
	}

	public static class Mathf
	{
		public static float Pow(float f, float p)
		{	return (float)Math.Pow(f, p);	}

		/// Halves go to the even number, as in the engine.
		public static int RoundToInt(float f)
		{	return (int)Math.Round(f);	}

		public static int Max(int a, int b)
		{	return Math.Max(a, b);	}
	}

	public static class Random
	{
		/// Seeded anew by Engine.Reset, so that a scene runs the same way each time.
		internal static System.Random itsRandom = new System.Random(0);

		/// <summary>
		/// Unlike the engine's float Range, which can return theMax, this one never does, because
		/// NextDouble stays below 1.
		/// </summary>
		public static float Range(float theMin, float theMax)
		{	return theMin + (float)itsRandom.NextDouble() * (theMax - theMin);	}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double theAngle = itsRandom.NextDouble() * 2 * Math.PI, theRadius = Math.Sqrt(itsRandom.NextDouble());
				return new Vector2((float)(theRadius * Math.Cos(theAngle)), (float)(theRadius * Math.Sin(theAngle)));
			}
		}
	}
}
