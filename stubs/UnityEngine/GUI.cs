// Stand-in for the Unity engine's immediate GUI (GUI, GUIStyle, GUIContent): nothing is rendered.
// Each element is noted in Engine.drawn with its rect in screen pixels (after GUI.matrix and the
// group offset); a button under the host's pointer sets GUI.tooltip and returns true in the frame
// in which the mouse button is released.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
	}

	public class GUIContent
	{
		public string text, tooltip;

		public GUIContent(string theText, string theTooltip)
		{	text = theText;	tooltip = theTooltip;	}
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static string tooltip = "";
		private static Stack<Vector2> itsGroups = new Stack<Vector2>();

		public static void Label(Rect thePosition, string theText, GUIStyle theStyle)
		{	Draw("Label", thePosition, theText);	}

		public static void DrawTexture(Rect thePosition, Texture theImage)
		{	Draw("Texture", thePosition, theImage.name);	}

		public static bool Button(Rect thePosition, string theText, GUIStyle theStyle)
		{	return Button(thePosition, new GUIContent(theText, ""), theStyle);	}

		public static bool Button(Rect thePosition, GUIContent theContent, GUIStyle theStyle)
		{
			Rect theRect = Draw("Button", thePosition, theContent.text);
			Vector2? thePointer = Engine.pointerPosition;
			bool isOver = thePointer.HasValue && theRect.x <= thePointer.Value.x && thePointer.Value.x < theRect.x + theRect.width
			              && theRect.y <= thePointer.Value.y && thePointer.Value.y < theRect.y + theRect.height;
			if (isOver)	tooltip = theContent.tooltip;
			return isOver && Engine.isReleased;
		}

		/// Draws the picture; rects up to EndGroup are relative to the group's corner.
		public static void BeginGroup(Rect thePosition, Texture theImage)
		{
			Draw("Group", thePosition, theImage.name);
			itsGroups.Push(Offset() + new Vector2(thePosition.x, thePosition.y));
		}

		public static void EndGroup()
		{	itsGroups.Pop();	}

		private static Vector2 Offset()
		{	return itsGroups.Count > 0 ? itsGroups.Peek() : Vector2.zero;	}

		private static Rect Draw(string theKind, Rect thePosition, string theText)
		{
			Vector2 theOffset = Offset();
			Vector3 theCorner = matrix.MultiplyPoint3x4(new Vector3(theOffset.x + thePosition.x, theOffset.y + thePosition.y, 0));
			Vector3 theFarCorner = matrix.MultiplyPoint3x4(new Vector3(theOffset.x + thePosition.x + thePosition.width,
			                                                           theOffset.y + thePosition.y + thePosition.height, 0));
			Rect theRect = new Rect(theCorner.x, theCorner.y, theFarCorner.x - theCorner.x, theFarCorner.y - theCorner.y);
			Engine.drawn.Add(new Engine.Drawing { kind = theKind, rect = theRect, text = theText });
			return theRect;
		}

		/// Before each script's OnGUI.
		internal static void Reset()
		{
			matrix = Matrix4x4.identity;
			tooltip = "";
			itsGroups.Clear();
		}
	}
}
