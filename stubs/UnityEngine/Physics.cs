// Stand-in for the Unity engine: colliders, rigidbodies, rays and Physics. Raycasts hit nothing.
namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
	}

	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		internal Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } }
		public Vector3 direction { get { return m_Direction; } }

		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }

		public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
	}

	public struct RaycastHit
	{
		/// <summary>
		/// In this stub collider is always null; in Unity it is the collider that the ray hit.
		/// </summary>
		public Collider collider { get { return null; } }
	}

	public static class Physics
	{
		// There is no physics scene: a ray hits nothing.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}
}
