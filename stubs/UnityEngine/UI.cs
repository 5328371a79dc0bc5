// Stand-in for the Unity engine: the UI types (UnityEngine.UI) and the event lists (UnityEngine.Events)
// that BeanStack522's scripts and scene use, and the two namespaces that the scripts only name.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public struct SpriteState
	{
		public Sprite selectedSprite;
		public Sprite highlightedSprite;
		public Sprite pressedSprite;
		public Sprite disabledSprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public SpriteState spriteState;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Selectable
	{
		[SerializeField]
		private bool itsIsOn;

		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		public bool isOn
		{
			get => itsIsOn;
			set
			{
				if (itsIsOn != value)
				{
					itsIsOn = value;
					onValueChanged.Invoke(value);
				}
			}
		}

		public void SetIsOnWithoutNotify(bool theValue)
		{
			itsIsOn = theValue;
		}
	}

	public class Slider : Selectable
	{
		[SerializeField]
		private float itsValue;

		public float minValue;
		public float maxValue = 1f;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();

		public float value
		{
			get => itsValue;
			set
			{
				float aValue = System.Math.Clamp(value, minValue, maxValue);
				if (itsValue != aValue)
				{
					itsValue = aValue;
					onValueChanged.Invoke(aValue);
				}
			}
		}

		public void SetValueWithoutNotify(float theValue)
		{
			itsValue = System.Math.Clamp(theValue, minValue, maxValue);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 theArgument);

	public class UnityEvent
	{
		private readonly List<UnityAction> itsListeners = new List<UnityAction>();

		public void AddListener(UnityAction theListener)
		{
			itsListeners.Add(theListener);
		}

		public void Invoke()
		{
			foreach (UnityAction aListener in itsListeners.ToArray())
			{
				aListener();
			}
		}
	}

	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> itsListeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> theListener)
		{
			itsListeners.Add(theListener);
		}

		public void Invoke(T0 theArgument)
		{
			foreach (UnityAction<T0> aListener in itsListeners.ToArray())
			{
				aListener(theArgument);
			}
		}
	}
}

//スクリプトが using で名前を挙げるだけの名前空間
namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Has an empty body in this stub, unlike Unity's SceneManager, which loads and queries scenes.
	/// </summary>
	public static class SceneManager
	{
	}
}

namespace UnityEngine.Assertions
{
	/// <summary>
	/// Has an empty body in this stub, unlike Unity's Assert, which offers checks such as IsTrue
	/// and AreEqual.
	/// </summary>
	public static class Assert
	{
	}
}
