// Stand-in for the Unity engine: vectors, rects, colours, Mathf and Random, as BeanStack522's scripts call them.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float theX, float theY)
		{
			x = theX;
			y = theY;
		}

		public static Vector2 zero => new Vector2(0f, 0f);

		public static implicit operator Vector2(Vector3 theValue) => new Vector2(theValue.x, theValue.y);

		public static implicit operator Vector3(Vector2 theValue) => new Vector3(theValue.x, theValue.y, 0f);
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float theX, float theY, float theZ)
		{
			x = theX;
			y = theY;
			z = theZ;
		}

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float theX, float theY, float theZ, float theW)
		{
			x = theX;
			y = theY;
			z = theZ;
			w = theW;
		}
	}

	public struct Vector2Int
	{
		public int x;
		public int y;

		public Vector2Int(int theX, int theY)
		{
			x = theX;
			y = theY;
		}

		public int this[int theIndex] => theIndex == 0 ? x : theIndex == 1 ? y : throw new IndexOutOfRangeException("Invalid Vector2Int index.");

		public static bool operator ==(Vector2Int a, Vector2Int b) => a.x == b.x && a.y == b.y;

		public static bool operator !=(Vector2Int a, Vector2Int b) => !(a == b);

		public override bool Equals(object theOther) => theOther is Vector2Int anOther && this == anOther;

		public override int GetHashCode() => HashCode.Combine(x, y);
	}

	public struct Quaternion
	{
		//回転は使わないので、単位回転だけ
		public static Quaternion identity => new Quaternion();
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float theX, float theY, float theWidth, float theHeight)
		{
			x = theX;
			y = theY;
			width = theWidth;
			height = theHeight;
		}

		public float xMax => x + width;

		public float yMax => y + height;

		public bool Contains(Vector3 thePoint)
		{
			return x <= thePoint.x && thePoint.x < xMax && y <= thePoint.y && thePoint.y < yMax;
		}

		public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;

		public static bool operator !=(Rect a, Rect b) => !(a == b);

		public override bool Equals(object theOther) => theOther is Rect anOther && this == anOther;

		public override int GetHashCode() => HashCode.Combine(x, y, width, height);
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float theR, float theG, float theB, float theA)
		{
			r = theR;
			g = theG;
			b = theB;
			a = theA;
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte theR, byte theG, byte theB, byte theA)
		{
			r = theR;
			g = theG;
			b = theB;
			a = theA;
		}
	}

	public static class Mathf
	{
		public static int Abs(int theValue) => Math.Abs(theValue);

		public static int Clamp(int theValue, int theMin, int theMax) => Math.Clamp(theValue, theMin, theMax);

		public static float Clamp01(float theValue) => Math.Clamp(theValue, 0f, 1f);

		public static int FloorToInt(float theValue) => (int)MathF.Floor(theValue);

		public static int RoundToInt(float theValue) => (int)MathF.Round(theValue);

		public static float Log(float theValue, float theBase) => MathF.Log(theValue, theBase);

		public static float Pow(float theValue, float thePower) => MathF.Pow(theValue, thePower);

		public static int Max(int a, int b) => Math.Max(a, b);

		public static int Min(int a, int b) => Math.Min(a, b);
	}

	public static class Random
	{
		private static readonly System.Random itsRandom = new System.Random();

		//最大値は含まない
		public static int Range(int theMin, int theMax) => theMin < theMax ? itsRandom.Next(theMin, theMax) : theMin;
	}
}
