// Stand-in for the Unity engine: objects, game objects and components, as BeanStack522's scripts call them.
// Written from those callers; not Unity's code. Engine.cs runs their life cycle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public enum SendMessageOptions
	{
		DontRequireReceiver,
	}

	public class Object
	{
		internal bool isDestroyed;

		public string name { get; set; } = "";

		//破棄されたオブジェクトは false になる
		public static implicit operator bool(Object theObject)
		{
			return !(theObject is null) && !theObject.isDestroyed;
		}

		public static T Instantiate<T>(T theOriginal, Transform theParent) where T : Object
		{
			// Only a GameObject can be the original here; Unity can also clone from a component
			// and returns the clone's matching component.
			return (T)(Object)Engine.Clone(theOriginal as GameObject, theParent, null);
		}

		public static T Instantiate<T>(T theOriginal, Vector3 thePosition, Quaternion theRotation, Transform theParent) where T : Object
		{
			return (T)(Object)Engine.Clone(theOriginal as GameObject, theParent, thePosition);
		}

		/// <summary>
		/// The object is destroyed during this call, with OnDisable and OnDestroy run where they
		/// apply; Unity destroys it after the current Update loop.
		/// </summary>
		public static void Destroy(Object theObject)
		{
			Engine.Destroy(theObject);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> itsComponents = new List<Component>();
		internal bool isActive = true;
		//シーンに読み込まれたか、複製されたもの（プレハブは false のまま）
		internal bool isLive;

		public string tag = "Untagged";

		public GameObject(string theName)
		{
			name = theName;
			transform = AddComponent<Transform>();
		}

		public Transform transform { get; }

		public bool activeSelf => isActive;

		public bool activeInHierarchy => isActive && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool theValue)
		{
			Engine.SetActive(this, theValue);
		}

		public T GetComponent<T>()
		{
			foreach (Component aComponent in itsComponents)
			{
				if (aComponent is T aResult)
				{
					return aResult;
				}
			}
			return default;
		}

		/// <summary>
		/// The new component gets no Awake or OnEnable, and Step skips it until its object is next
		/// activated; Unity wakes it at once on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T aComponent = new T();
			Attach(aComponent);
			return aComponent;
		}

		internal void Attach(Component theComponent)
		{
			theComponent.itsGameObject = this;
			itsComponents.Add(theComponent);
		}
	}

	public class Component : Object
	{
		internal GameObject itsGameObject;

		public GameObject gameObject => itsGameObject;

		public Transform transform => itsGameObject.transform;

		public T GetComponent<T>()
		{
			return itsGameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool theIncludeInactive)
		{
			var aResult = new List<T>();
			Collect(transform, theIncludeInactive, aResult);
			return aResult.ToArray();
		}

		private static void Collect<T>(Transform theTransform, bool theIncludeInactive, List<T> theResult)
		{
			if (!theIncludeInactive && !theTransform.gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (Component aComponent in theTransform.gameObject.itsComponents)
			{
				if (aComponent is T aFound)
				{
					theResult.Add(aFound);
				}
			}
			foreach (Transform aChild in theTransform.itsChildren)
			{
				Collect(aChild, theIncludeInactive, theResult);
			}
		}

		public void SendMessage(string theMethodName, SendMessageOptions theOptions)
		{
			SendMessage(theMethodName, null, theOptions);
		}

		//同じオブジェクトのスクリプトのうち、その名前のメソッドを持つものすべてに送る
		public void SendMessage(string theMethodName, object theValue, SendMessageOptions theOptions)
		{
			foreach (Component aComponent in itsGameObject.itsComponents.ToArray())
			{
				if (aComponent is MonoBehaviour aBehaviour)
				{
					Engine.Call(aBehaviour, theMethodName, theValue);
				}
			}
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> itsChildren = new List<Transform>();
		private Transform itsParent;

		public Vector3 localPosition;

		public Transform parent
		{
			get => itsParent;
			set
			{
				itsParent?.itsChildren.Remove(this);
				itsParent = value;
				itsParent?.itsChildren.Add(this);
			}
		}

		//回転も拡大もないので、親の位置に足すだけ
		public Vector3 position
		{
			get => itsParent is null ? localPosition : itsParent.position + localPosition;
			set => localPosition = itsParent is null ? value : value - itsParent.position;
		}

		public Vector3 forward => new Vector3(0f, 0f, 1f);

		//"a/b" の形のパスで、非アクティブの子も探す
		public Transform Find(string thePath)
		{
			Transform aCurrent = this;
			foreach (string aName in thePath.Split('/'))
			{
				aCurrent = aCurrent.itsChildren.Find(aChild => aChild.gameObject.name == aName);
				if (aCurrent is null)
				{
					return null;
				}
			}
			return aCurrent;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, so changing it calls neither OnEnable nor OnDisable, unlike
		/// Unity's property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool isAwake;
		internal bool isStarted;

		public Coroutine StartCoroutine(System.Collections.IEnumerator theRoutine)
		{
			return Engine.StartCoroutine(this, theRoutine);
		}

		public Coroutine StartCoroutine(string theMethodName)
		{
			return StartCoroutine((System.Collections.IEnumerator)Engine.Call(this, theMethodName));
		}

		public void StopCoroutine(Coroutine theRoutine)
		{
			if (theRoutine != null)
			{
				theRoutine.isDone = true;
			}
		}

		public static void print(object theMessage)
		{
			Console.WriteLine(theMessage);
		}
	}
}
