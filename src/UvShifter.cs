/*
 * Offsets every texture coordinate of the object's mesh by the given amounts; each call starts
 * from the current coordinates, so repeated calls add up.
 */
using UnityEngine;
using System;

[Serializable]
public class UvShifter : MonoBehaviour
{
	public virtual void ShiftUv(float theOffsetX, float theOffsetY)
	{
		Mesh mesh = null;
		Vector2[] baseUv = null;
		Vector2[] shiftedUv = null;
		int uvCount = default(int);
		int index = default(int);
		mesh = GetComponent<MeshFilter>().mesh;
		baseUv = mesh.uv;
		uvCount = baseUv.Length;
		shiftedUv = new Vector2[uvCount];
		index = 0;
		while (index < uvCount)
		{
			shiftedUv[index] = (baseUv[index] + new Vector2(theOffsetX, theOffsetY));
			index++;
		}
		mesh.uv = shiftedUv;
	}
}
