// Stand-in for the Unity engine's objects (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): only the members that the scripts and the example call. Scale is left out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool isDestroyed;

		/// As in the engine, null and a destroyed object test false.
		public static implicit operator bool(Object theObject)
		{	return !ReferenceEquals(theObject, null) && !theObject.isDestroyed;	}

		/// The array is made with the element type asked for, so that it can be cast to it.
		public static Object[] FindObjectsOfType(Type theType)
		{
			Component[] theFound = Engine.Components().Where(theType.IsInstanceOfType).ToArray();
			Array theArray = Array.CreateInstance(theType, theFound.Length);
			Array.Copy(theFound, theArray, theFound.Length);
			return (Object[])theArray;
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		internal List<Component> itsComponents = new List<Component>();

		public GameObject(string theName)
		{
			name = theName;
			transform = AddComponent<Transform>();
			Engine.itsObjects.Add(this);
		}

		/// Awake is not called here: the host sets the fields first, and the next frame wakes it.
		public T AddComponent<T>() where T : Component, new()
		{
			T theComponent = new T();
			theComponent.gameObject = this;
			theComponent.name = name;
			itsComponents.Add(theComponent);
			if (theComponent is MonoBehaviour theScript)	Engine.itsAdded.Add(theScript);
			return theComponent;
		}

		public T GetComponent<T>() where T : Component
		{	return itsComponents.OfType<T>().FirstOrDefault();	}

		public static GameObject Find(string theName)
		{	return Engine.itsObjects.FirstOrDefault(theObject => theObject.name == theName);	}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{	get { return gameObject.transform; }	}

		public T GetComponent<T>() where T : Component
		{	return gameObject.GetComponent<T>();	}

		/// Calls the method on every script of this object; with DontRequireReceiver none is fine.
		public void SendMessage(string theMethodName, object theValue, SendMessageOptions theOptions)
		{	Engine.Send(gameObject, theMethodName, theValue);	}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator theRoutine)
		{	return Engine.StartCoroutine(this, theRoutine);	}

		public static void print(object theMessage)
		{	Console.WriteLine(theMessage);	}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		private Transform itsParent;

		/// A new parent keeps the world position and rotation, as in the engine.
		public Transform parent
		{
			get { return itsParent; }
			set
			{
				Vector3 thePosition = position;
				Quaternion theRotation = rotation;
				itsParent = value;
				position = thePosition;
				rotation = theRotation;
			}
		}

		public Vector3 position
		{
			get { return itsParent ? itsParent.position + itsParent.rotation * localPosition : localPosition; }
			set { localPosition = itsParent ? Quaternion.Inverse(itsParent.rotation) * (value - itsParent.position) : value; }
		}

		public Quaternion rotation
		{
			get { return itsParent ? itsParent.rotation * localRotation : localRotation; }
			set { localRotation = itsParent ? Quaternion.Inverse(itsParent.rotation) * value : value; }
		}

		public Vector3 eulerAngles
		{	get { return rotation.eulerAngles; }	}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 up
		{	get { return rotation * Vector3.up; }	}

		/// Turns about the local axes.
		public void Rotate(Vector3 theEulers)
		{	localRotation = localRotation * Quaternion.Euler(theEulers);	}
	}
}
