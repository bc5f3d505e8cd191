// Stand-in for the Unity engine's cameras, lights, sound and assets (Camera, Light, AudioSource,
// AudioListener, Mesh, MeshFilter, Texture, Texture2D, TextAsset). Nothing is rendered and no sound
// is heard: AudioSource.Play is noted in Engine.sounds for the host.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Engine.sounds.Add(name);
		}

		public void Stop()
		{	isPlaying = false;	}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Mesh : Object
	{
		public Vector2[] uv = new Vector2[0];
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		private bool isOwnMesh;

		/// The first access makes this object's own copy of the shared mesh, as in the engine.
		public Mesh mesh
		{
			get
			{
				if (!isOwnMesh)
				{
					sharedMesh = new Mesh { name = sharedMesh.name, uv = (Vector2[])sharedMesh.uv.Clone() };
					isOwnMesh = true;
				}
				return sharedMesh;
			}
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int theWidth, int theHeight)
		{
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string theText)
		{	text = theText;	}

		public string text { get; }
	}
}
