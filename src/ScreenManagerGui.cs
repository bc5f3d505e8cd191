/*
 * Forwards a GUI matrix to any ChangeGuiMatrix method on the same object, and none is required.
 */
using UnityEngine;
using System;

[Serializable]
public class ScreenManagerGui : MonoBehaviour
{
	public virtual void ChangeMatrix(Matrix4x4 theGuiMatrix)
	{
        SendMessage("ChangeGuiMatrix", theGuiMatrix, SendMessageOptions.DontRequireReceiver);
    }
}
