// Stand-in for the Unity engine: textures, sprites, cameras, the screen, the cursor and the application,
// as BeanStack522's scripts call them. Nothing is drawn: the player reads what would show from these objects.
using System;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGBA32,
	}

	public enum SpriteMeshType
	{
		FullRect,
		Tight,
	}

	public enum CursorMode
	{
		Auto,
		ForceSoftware,
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		LinuxPlayer,
		LinuxEditor,
	}

	public class Texture2D : Object
	{
		private Color32[] itsPixels;

		public Texture2D(int theWidth, int theHeight)
		{
			width = theWidth;
			height = theHeight;
			itsPixels = new Color32[theWidth * theHeight];
		}

		/// <summary>
		/// The format and mip chain are ignored in this stub, unlike Unity; every texture here only
		/// holds Color32 pixels.
		/// </summary>
		public Texture2D(int theWidth, int theHeight, TextureFormat theFormat, bool theMipChain) : this(theWidth, theHeight)
		{
		}

		public int width { get; }

		public int height { get; }

		public Color32[] GetPixels32() => (Color32[])itsPixels.Clone();

		public void SetPixels32(Color32[] thePixels)
		{
			itsPixels = (Color32[])thePixels.Clone();
		}

		/// <summary>
		/// Does nothing in this stub; SetPixels32 already replaces the pixels, while Unity needs
		/// Apply to upload them.
		/// </summary>
		public void Apply()
		{
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public Rect rect { get; private set; }

		/// <summary>
		/// Pivot, pixels per unit, extrude and mesh type are ignored in this stub, unlike Unity,
		/// where they shape the sprite.
		/// </summary>
		public static Sprite Create(Texture2D theTexture, Rect theRect, Vector2 thePivot, float thePixelsPerUnit, uint theExtrude, SpriteMeshType theMeshType)
		{
			if (theRect.x < 0 || theRect.y < 0 || theTexture.width < theRect.xMax || theTexture.height < theRect.yMax)
			{
				throw new ArgumentException("Could not create sprite: the rect lies outside the texture.");
			}
			return new Sprite { texture = theTexture, rect = theRect };
		}

		public static Sprite Create(Texture2D theTexture, Rect theRect, Vector2 thePivot, float thePixelsPerUnit, uint theExtrude, SpriteMeshType theMeshType, Vector4 theBorder)
		{
			return Create(theTexture, theRect, thePivot, thePixelsPerUnit, theExtrude, theMeshType);
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public bool enabled = true;
	}

	public class Camera : Behaviour
	{
		public float depth;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public bool orthographic = true;
		public float orthographicSize = 5f;

		//MainCamera のタグが付いた、動いているカメラ
		public static Camera main
		{
			get
			{
				foreach (GameObject anObject in Engine.itsObjects)
				{
					Camera aCamera = anObject.GetComponent<Camera>();
					if (aCamera && aCamera.enabled && anObject.activeInHierarchy && anObject.tag == "MainCamera")
					{
						return aCamera;
					}
				}
				return null;
			}
		}

		public Vector3 ScreenToViewportPoint(Vector3 thePosition)
		{
			return new Vector3((thePosition.x / Screen.width - rect.x) / rect.width, (thePosition.y / Screen.height - rect.y) / rect.height, thePosition.z);
		}

		//平行投影だけ：ビューポートの中心がカメラの位置、縦の半分が orthographicSize
		public Vector3 ScreenToWorldPoint(Vector3 thePosition)
		{
			Vector3 aViewport = ScreenToViewportPoint(thePosition);
			Vector3 aCenter = transform.position;
			return new Vector3(
				aCenter.x + (aViewport.x * 2f - 1f) * orthographicSize * aspect,
				aCenter.y + (aViewport.y * 2f - 1f) * orthographicSize,
				aCenter.z + thePosition.z);
		}

		//平行投影だけ：画面の点の下からカメラの向きへ
		public Ray ScreenPointToRay(Vector3 thePosition)
		{
			return new Ray { origin = ScreenToWorldPoint(new Vector3(thePosition.x, thePosition.y, 0f)), direction = transform.forward };
		}

		/// <summary>
		/// Only the position and orthographicSize count in this stub; Unity also uses the camera's
		/// rotation and the orthographic flag.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 thePosition)
		{
			Vector3 aCenter = transform.position;
			float aViewportX = ((thePosition.x - aCenter.x) / (orthographicSize * aspect) + 1f) / 2f;
			float aViewportY = ((thePosition.y - aCenter.y) / orthographicSize + 1f) / 2f;
			return new Vector3((rect.x + aViewportX * rect.width) * Screen.width, (rect.y + aViewportY * rect.height) * Screen.height, thePosition.z - aCenter.z);
		}

		private float aspect => rect.width * Screen.width / (rect.height * Screen.height);
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public static int width { get; private set; }

		public static int height { get; private set; }

		public static bool fullScreen { get; private set; }

		public static Resolution currentResolution { get; internal set; }

		/// <summary>
		/// Takes effect at once in this stub; Unity applies a new resolution only at the end of the
		/// frame.
		/// </summary>
		public static void SetResolution(int theWidth, int theHeight, bool theFullScreen)
		{
			width = theWidth;
			height = theHeight;
			fullScreen = theFullScreen;
		}
	}

	public static class Application
	{
		internal static bool hasQuit;

		public static bool isEditor => false;

		public static string version { get; internal set; }

		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

		/// <summary>
		/// Only sets a flag in this stub, unlike Unity, which closes the built player.
		/// </summary>
		public static void Quit()
		{
			hasQuit = true;
		}
	}

	public static class Cursor
	{
		internal static Texture2D itsTexture;

		/// <summary>
		/// The hotspot and mode are ignored in this stub; Unity uses them to place and draw the
		/// cursor.
		/// </summary>
		public static void SetCursor(Texture2D theTexture, Vector2 theHotspot, CursorMode theMode)
		{
			itsTexture = theTexture;
		}
	}
}
