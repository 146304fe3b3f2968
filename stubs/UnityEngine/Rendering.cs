// Stand-in for the Unity engine: cameras, renderers, lights and particles. They hold their values and
// draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }

		internal Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0) m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}

		internal Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		// As in Unity, reading material gives this renderer its own copy of the shared material (with
		// none, a default material of the Standard shader).
		public Material material
		{
			get
			{
				if (m_Materials.Length == 0) m_Materials = new Material[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } };
				else if (m_Materials[0] != null && !ReferenceEquals(m_Materials[0].m_Owner, this)) m_Materials[0] = Own(m_Materials[0]);
				return m_Materials[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_Materials.Length; i++)
					if (m_Materials[i] != null && !ReferenceEquals(m_Materials[i].m_Owner, this)) m_Materials[i] = Own(m_Materials[i]);
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		Material Own(Material m)
		{
			Material copy = new Material(m);
			copy.name = m.name + " (Instance)";
			copy.m_Owner = this;
			return copy;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		readonly Dictionary<int, float> m_BlendShapes = new Dictionary<int, float>();

		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public bool updateWhenOffscreen { get; set; }

		public void SetBlendShapeWeight(int index, float value) { m_BlendShapes[index] = value; }

		public float GetBlendShapeWeight(int index)
		{
			float v;
			return m_BlendShapes.TryGetValue(index, out v) ? v : 0f;
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
	}

	public class ParticleSystem : Component
	{
		/// <summary>
		/// Play, Stop and Clear are empty in this stub: no particles are emitted, stopped or
		/// cleared, unlike Unity's particle system.
		/// </summary>
		public void Play() { }
		public void Stop() { }
		public void Clear() { }
	}

	public class Light : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		// The enabled camera tagged "MainCamera", as in Unity.
		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindObjects(typeof(Camera), false))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		internal float aspect
		{
			get
			{
				float h = pixelHeight;
				return h > 0f ? pixelWidth / h : 1f;
			}
		}

		internal float pixelWidth { get { return rect.width * Screen.width; } }
		internal float pixelHeight { get { return rect.height * Screen.height; } }

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3((position.x - rect.x * Screen.width) / pixelWidth, (position.y - rect.y * Screen.height) / pixelHeight, position.z);
		}

		// The world point at position.z units in front of the camera under the screen point.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			float nx = v.x * 2f - 1f, ny = v.y * 2f - 1f, z = position.z;
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3(nx * tan * aspect * z, ny * tan * z, z);
			return transform.position + transform.rotation * local;
		}

		// A ray from the camera (a perspective one) through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			float nx = v.x * 2f - 1f, ny = v.y * 2f - 1f;
			Transform t = transform;
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 dir = new Vector3(nx * tan * aspect, ny * tan, 1f);
			// The ray starts at the camera's own position here, while Unity's ray starts on the
			// camera's near clip plane.
			return new Ray(t.position, t.rotation * dir);
		}
	}
}
