// Stand-in for the Unity engine: the life cycle (Awake, OnEnable, Start, Update, OnDisable, OnDestroy),
// coroutines, time and mouse input. Engine is not Unity's: it is what the player (player/) drives it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour itsOwner;
		internal IEnumerator itsRoutine;
		internal object itsWait;
		internal double itsUntil;
		internal int itsFrame;
		internal bool isDone;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float itsSeconds;

		public WaitForSeconds(float theSeconds)
		{
			itsSeconds = theSeconds;
		}
	}

	public sealed class WaitWhile
	{
		internal readonly Func<bool> itsPredicate;

		public WaitWhile(Func<bool> thePredicate)
		{
			itsPredicate = thePredicate;
		}
	}

	public static class Time
	{
		internal static double itsTime;

		public static float time => (float)itsTime;

		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		internal static Vector3 itsPosition;
		internal static bool isHeld;
		internal static bool wasHeld;
		internal static bool isDown;

		public static Vector3 mousePosition => itsPosition;

		//マウスは左ボタンだけ
		public static bool GetMouseButtonDown(int theButton)
		{
			return theButton == 0 && isDown;
		}

		public static bool GetMouseButton(int theButton)
		{
			return theButton == 0 && isHeld;
		}
	}

	public static class Engine
	{
		internal static readonly List<GameObject> itsObjects = new List<GameObject>();
		private static readonly List<Coroutine> itsCoroutines = new List<Coroutine>();
		private static readonly Dictionary<(Type, string), MethodInfo> itsMethods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly List<string> itsSounds = new List<string>();
		private static int itsFrame;

		//--- what the player drives it with

		//前のシーンを捨てて、プレイヤーの設定で始める
		public static void Reset(string theVersion, int theDisplayWidth, int theDisplayHeight, int theWidth, int theHeight)
		{
			itsObjects.Clear();
			itsCoroutines.Clear();
			itsSounds.Clear();
			itsFrame = 0;
			Time.itsTime = 0;
			Time.deltaTime = 0f;
			Input.itsPosition = new Vector3(-1f, -1f, 0f);
			Input.isHeld = Input.wasHeld = Input.isDown = false;
			Application.version = theVersion;
			Application.hasQuit = false;
			Screen.currentResolution = new Resolution { width = theDisplayWidth, height = theDisplayHeight };
			Screen.SetResolution(theWidth, theHeight, false);
			Cursor.itsTexture = null;
			AudioListener.volume = 1f;
			PlayerPrefs.itsValues = null;
		}

		//シーンのルートを並び順に読み込み、アクティブなものを Awake させる
		public static void Load(params GameObject[] theRoots)
		{
			foreach (GameObject aRoot in theRoots)
			{
				MakeLive(aRoot);
			}
			foreach (GameObject aRoot in theRoots)
			{
				Activate(aRoot);
			}
		}

		//1フレーム進める
		public static void Step(float theDeltaTime)
		{
			itsFrame++;
			Time.itsTime += theDeltaTime;
			Time.deltaTime = theDeltaTime;
			Input.isDown = Input.isHeld && !Input.wasHeld;
			Input.wasHeld = Input.isHeld;

			var aBehaviours = new List<MonoBehaviour>();
			foreach (GameObject anObject in itsObjects.ToArray())
			{
				foreach (Component aComponent in anObject.itsComponents)
				{
					if (aComponent is MonoBehaviour aBehaviour && IsRunning(aBehaviour))
					{
						aBehaviours.Add(aBehaviour);
					}
				}
			}
			foreach (MonoBehaviour aBehaviour in aBehaviours)
			{
				if (!aBehaviour.isStarted && IsRunning(aBehaviour))
				{
					aBehaviour.isStarted = true;
					if (Call(aBehaviour, "Start") is IEnumerator aRoutine)
					{
						aBehaviour.StartCoroutine(aRoutine);
					}
				}
			}
			foreach (MonoBehaviour aBehaviour in aBehaviours)
			{
				if (aBehaviour.isStarted && IsRunning(aBehaviour))
				{
					Call(aBehaviour, "Update");
				}
			}
			foreach (Coroutine aRoutine in itsCoroutines.ToArray())
			{
				if (!aRoutine.isDone && aRoutine.itsFrame < itsFrame && IsReady(aRoutine))
				{
					Advance(aRoutine);
				}
			}
			itsCoroutines.RemoveAll(aRoutine => aRoutine.isDone);
		}

		public static void SetMouse(Vector3 thePosition, bool isLeftHeld)
		{
			Input.itsPosition = thePosition;
			Input.isHeld = isLeftHeld;
		}

		public static Texture2D cursor => Cursor.itsTexture;

		public static bool hasQuit => Application.hasQuit;

		//前回から鳴った音の名前を返して記録を空にする
		public static string[] TakeSounds()
		{
			string[] aResult = itsSounds.ToArray();
			itsSounds.Clear();
			return aResult;
		}

		//--- life cycle

		private static bool IsRunning(MonoBehaviour theBehaviour)
		{
			return !theBehaviour.isDestroyed && theBehaviour.isAwake && theBehaviour.enabled && theBehaviour.gameObject.activeInHierarchy;
		}

		private static void MakeLive(GameObject theObject)
		{
			theObject.isLive = true;
			itsObjects.Add(theObject);
			foreach (Transform aChild in theObject.transform.itsChildren)
			{
				MakeLive(aChild.gameObject);
			}
		}

		private static void Wake(MonoBehaviour theBehaviour)
		{
			if (!theBehaviour.isAwake)
			{
				theBehaviour.isAwake = true;
				Call(theBehaviour, "Awake");
			}
			if (theBehaviour.enabled && !theBehaviour.isDestroyed)
			{
				Call(theBehaviour, "OnEnable");
			}
		}

		private static void Activate(GameObject theObject)
		{
			if (!theObject.isActive)
			{
				return;
			}
			foreach (Component aComponent in theObject.itsComponents.ToArray())
			{
				if (aComponent is MonoBehaviour aBehaviour && !aBehaviour.isDestroyed)
				{
					Wake(aBehaviour);
				}
			}
			foreach (Transform aChild in theObject.transform.itsChildren.ToArray())
			{
				Activate(aChild.gameObject);
			}
		}

		private static void Deactivate(GameObject theObject)
		{
			foreach (Component aComponent in theObject.itsComponents.ToArray())
			{
				if (aComponent is MonoBehaviour aBehaviour && aBehaviour.isAwake)
				{
					StopCoroutines(aBehaviour);
					if (aBehaviour.enabled)
					{
						Call(aBehaviour, "OnDisable");
					}
				}
			}
			foreach (Transform aChild in theObject.transform.itsChildren.ToArray())
			{
				if (aChild.gameObject.isActive)
				{
					Deactivate(aChild.gameObject);
				}
			}
		}

		internal static void SetActive(GameObject theObject, bool theValue)
		{
			bool wasActive = theObject.activeInHierarchy;
			theObject.isActive = theValue;
			if (!theObject.isLive || wasActive == theObject.activeInHierarchy)
			{
				return;
			}
			if (theValue)
			{
				Activate(theObject);
			}
			else
			{
				Deactivate(theObject);
			}
		}

		internal static void Destroy(Object theObject)
		{
			if (!theObject)
			{
				return;
			}
			if (theObject is GameObject aGameObject)
			{
				if (aGameObject.isLive && aGameObject.activeInHierarchy)
				{
					Deactivate(aGameObject);
				}
				aGameObject.transform.parent = null;
				foreach (Transform aTransform in aGameObject.transform.GetComponentsInChildren<Transform>(true))
				{
					foreach (Component aComponent in aTransform.gameObject.itsComponents)
					{
						if (aComponent is MonoBehaviour aBehaviour && aBehaviour.isAwake)
						{
							Call(aBehaviour, "OnDestroy");
						}
						aComponent.isDestroyed = true;
					}
					aTransform.gameObject.isDestroyed = true;
					itsObjects.Remove(aTransform.gameObject);
				}
			}
			else if (theObject is Component aComponent)
			{
				if (aComponent is MonoBehaviour aBehaviour && aBehaviour.isAwake)
				{
					StopCoroutines(aBehaviour);
					if (aBehaviour.enabled && aBehaviour.gameObject.activeInHierarchy)
					{
						Call(aBehaviour, "OnDisable");
					}
					Call(aBehaviour, "OnDestroy");
				}
				aComponent.gameObject.itsComponents.Remove(aComponent);
				aComponent.isDestroyed = true;
			}
			else
			{
				theObject.isDestroyed = true;
			}
		}

		//スクリプトのメッセージ用メソッド（private も含む、引数は0か1個）
		private static MethodInfo FindMethod(Type theType, string theName)
		{
			if (!itsMethods.TryGetValue((theType, theName), out MethodInfo aResult))
			{
				for (Type aType = theType; aResult == null && aType != typeof(MonoBehaviour); aType = aType.BaseType)
				{
					foreach (MethodInfo aMethod in aType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (aMethod.Name == theName && aMethod.GetParameters().Length <= 1)
						{
							aResult = aMethod;
							break;
						}
					}
				}
				itsMethods[(theType, theName)] = aResult;
			}
			return aResult;
		}

		internal static object Call(MonoBehaviour theBehaviour, string theName, object theValue = null)
		{
			MethodInfo aMethod = FindMethod(theBehaviour.GetType(), theName);
			if (aMethod == null)
			{
				return null;
			}
			object[] anArguments = aMethod.GetParameters().Length == 0 ? null : new[] { theValue };
			// DoNotWrapExceptions lets a script's exception leave Step unchanged, which skips the
			// rest of that frame's calls; Unity logs an exception from a script message and goes
			// on with the other scripts.
			return aMethod.Invoke(theBehaviour, BindingFlags.DoNotWrapExceptions, null, anArguments, null);
		}

		//--- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour theOwner, IEnumerator theRoutine)
		{
			var aRoutine = new Coroutine { itsOwner = theOwner, itsRoutine = theRoutine };
			itsCoroutines.Add(aRoutine);
			Advance(aRoutine);
			return aRoutine;
		}

		//次の yield まで進めて、待ち条件を覚える
		private static void Advance(Coroutine theRoutine)
		{
			if (!theRoutine.itsRoutine.MoveNext())
			{
				theRoutine.isDone = true;
				return;
			}
			theRoutine.itsFrame = itsFrame;
			theRoutine.itsWait = theRoutine.itsRoutine.Current;
			if (theRoutine.itsWait is WaitForSeconds aWait)
			{
				theRoutine.itsUntil = Time.itsTime + aWait.itsSeconds;
			}
		}

		private static bool IsReady(Coroutine theRoutine)
		{
			switch (theRoutine.itsWait)
			{
			case WaitForSeconds _:
				return theRoutine.itsUntil <= Time.itsTime;
			case WaitWhile aWait:
				return !aWait.itsPredicate();
			// Any other yield, including a yielded Coroutine, resumes on the next frame; Unity
			// waits for a yielded Coroutine to finish.
			default:
				return true;
			}
		}

		private static void StopCoroutines(MonoBehaviour theOwner)
		{
			foreach (Coroutine aRoutine in itsCoroutines)
			{
				if (aRoutine.itsOwner == theOwner)
				{
					aRoutine.isDone = true;
				}
			}
		}

		//--- Instantiate

		//複製は新しいインスタンスで作り、シリアライズされるフィールドだけを写す
		internal static GameObject Clone(GameObject theOriginal, Transform theParent, Vector3? thePosition)
		{
			var aMap = new Dictionary<Object, Object>();
			GameObject aClone = CloneTree(theOriginal, aMap);
			foreach (KeyValuePair<Object, Object> aPair in aMap)
			{
				if (aPair.Key is Component)
				{
					CopyFields(aPair.Key, aPair.Value, aMap);
				}
			}
			aClone.transform.parent = theParent;
			if (thePosition.HasValue)
			{
				aClone.transform.position = thePosition.Value;
			}
			MakeLive(aClone);
			if (aClone.activeInHierarchy)
			{
				Activate(aClone);
			}
			return aClone;
		}

		private static GameObject CloneTree(GameObject theOriginal, Dictionary<Object, Object> theMap)
		{
			var aClone = new GameObject(theOriginal.name) { isActive = theOriginal.isActive, tag = theOriginal.tag };
			theMap[theOriginal] = aClone;
			theMap[theOriginal.transform] = aClone.transform;
			foreach (Component aComponent in theOriginal.itsComponents)
			{
				if (!(aComponent is Transform))
				{
					var aNew = (Component)Activator.CreateInstance(aComponent.GetType());
					aClone.Attach(aNew);
					theMap[aComponent] = aNew;
				}
			}
			foreach (Transform aChild in theOriginal.transform.itsChildren)
			{
				CloneTree(aChild.gameObject, theMap).transform.parent = aClone.transform;
			}
			return aClone;
		}

		private static void CopyFields(object theSource, object theTarget, Dictionary<Object, Object> theMap)
		{
			for (Type aType = theSource.GetType(); aType != null; aType = aType.BaseType)
			{
				foreach (FieldInfo aField in aType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((aField.IsPublic || aField.IsDefined(typeof(SerializeField))) && !aField.IsInitOnly)
					{
						aField.SetValue(theTarget, Remap(aField.GetValue(theSource), theMap));
					}
				}
			}
		}

		//複製元の階層の中を指す参照は、複製の側に向け直す
		private static object Remap(object theValue, Dictionary<Object, Object> theMap)
		{
			if (theValue is Object anObject)
			{
				return theMap.TryGetValue(anObject, out Object aClone) ? aClone : anObject;
			}
			if (theValue is Array anArray)
			{
				var aCopy = (Array)anArray.Clone();
				for (int i = 0; i < aCopy.Length; i++)
				{
					aCopy.SetValue(Remap(anArray.GetValue(i), theMap), i);
				}
				return aCopy;
			}
			// Other references, such as a List or an instance of a serializable class, are shared
			// between original and clone, and the references inside them still point into the
			// original; Unity gives the clone its own copy.
			return theValue;
		}
	}
}
