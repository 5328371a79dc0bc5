// Stand-in for the Unity engine: 2D colliders and the point raycast that the mouse dispatcher makes,
// and the 3D raycast, which finds nothing (BeanStack522 has no 3D colliders).
namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;

		internal abstract bool OverlapPoint(Vector2 thePoint, Vector2 theCenter);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override bool OverlapPoint(Vector2 thePoint, Vector2 theCenter)
		{
			// Uses only the size and offset here, unlike Unity, whose box collider also follows
			// the object's rotation and scale.
			return System.MathF.Abs(thePoint.x - theCenter.x) <= size.x / 2f && System.MathF.Abs(thePoint.y - theCenter.y) <= size.y / 2f;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override bool OverlapPoint(Vector2 thePoint, Vector2 theCenter)
		{
			float aX = thePoint.x - theCenter.x;
			float aY = thePoint.y - theCenter.y;
			return aX * aX + aY * aY <= radius * radius;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D
	{
		//方向がゼロの Raycast は点の判定：その点の下にある、カメラに一番近いコライダ
		public static RaycastHit2D Raycast(Vector2 theOrigin, Vector2 theDirection)
		{
			var aHit = new RaycastHit2D();
			foreach (GameObject anObject in Engine.itsObjects)
			{
				if (!anObject.activeInHierarchy)
				{
					continue;
				}
				Vector3 aPosition = anObject.transform.position;
				foreach (Component aComponent in anObject.itsComponents)
				{
					if (aComponent is Collider2D aCollider && aCollider.enabled
						&& aCollider.OverlapPoint(theOrigin, new Vector2(aPosition.x + aCollider.offset.x, aPosition.y + aCollider.offset.y))
						&& (!aHit.collider || aPosition.z < aHit.collider.transform.position.z))
					{
						aHit.collider = aCollider;
					}
				}
			}
			return aHit;
		}
	}

	public class Collider : Component
	{
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
	}

	public static class Physics
	{
		/// <summary>
		/// Always returns false with an empty hit in this stub, unlike Unity, which casts the ray
		/// against the scene's 3D colliders.
		/// </summary>
		public static bool Raycast(Ray theRay, out RaycastHit theHit, float theMaxDistance)
		{
			theHit = new RaycastHit();
			return false;
		}
	}
}
