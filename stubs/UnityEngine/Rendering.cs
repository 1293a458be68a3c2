// Stand-ins for UnityEngine's rendering types (the Unity engine is not available here): textures,
// materials, meshes, renderers, cameras, lights and particles hold their data; nothing is drawn.
// A texture made without art is a blank placeholder of the size given.
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width = 64;
		public int height = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
		/// <summary>
		/// Only the "_Color" name is stored and any other property name is ignored in this stub,
		/// unlike Unity, which keeps a value under any name the shader declares.
		/// </summary>
		public void SetColor(string property, Color value) { if (property == "_Color") color = value; }
		/// <summary>
		/// Only "_MainTex" is stored and other texture names are ignored in this stub, unlike
		/// Unity, which sets any named texture property.
		/// </summary>
		public void SetTexture(string property, Texture value) { if (property == "_MainTex") mainTexture = value; }
	}

	public class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public Vector3[] normals = new Vector3[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
		internal int version;
		internal Vector3[] vertexData => vertexArray;

		/// <summary>A copy, as Unity gives; setting it recomputes the bounds.</summary>
		public Vector3[] vertices
		{
			get { return (Vector3[])vertexArray.Clone(); }
			set
			{
				vertexArray = (Vector3[])value.Clone();
				version++;
				RecalculateBounds();
			}
		}
		public int vertexCount => vertexArray.Length;
		public void RecalculateBounds()
		{
			if (vertexArray.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(vertexArray[0], Vector3.zero);
			foreach (var v in vertexArray) b.Encapsulate(v);
			bounds = b;
		}
		/// <summary>
		/// Every normal is set to straight up in this stub, unlike Unity, which computes each
		/// normal from the triangles around its vertex.
		/// </summary>
		public void RecalculateNormals() => normals = vertexArray.Select(v => Vector3.up).ToArray();
		public void Optimize() { }
		public void Clear()
		{
			vertexArray = new Vector3[0];
			uv = uv2 = new Vector2[0];
			colors = new Color[0];
			normals = new Vector3[0];
			triangles = new int[0];
			bounds = new Bounds();
		}
		internal Mesh Copy() => new Mesh
		{
			name = name, vertexArray = (Vector3[])vertexArray.Clone(), uv = (Vector2[])uv.Clone(), uv2 = (Vector2[])uv2.Clone(),
			colors = (Color[])colors.Clone(), normals = (Vector3[])normals.Clone(), triangles = (int[])triangles.Clone(), bounds = bounds
		};
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool ownsMesh;
		/// <summary>This filter's own mesh: the shared one is copied on first use, as Unity does.</summary>
		public Mesh mesh
		{
			get
			{
				if (!ownsMesh) { sharedMesh = sharedMesh != null ? sharedMesh.Copy() : new Mesh(); ownsMesh = true; }
				return sharedMesh;
			}
			set { sharedMesh = value; ownsMesh = true; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool ownsMaterial;
		/// <summary>This renderer's own material: the shared one is copied on first use, as Unity does.</summary>
		public Material material
		{
			get
			{
				if (!ownsMaterial) { sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material(); ownsMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownsMaterial = true; }
		}
		/// <summary>Nothing is drawn: an enabled renderer on an active object counts as seen.</summary>
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		public Material[] materials
		{
			// This stub always gives a one-element array, unlike Unity, which gives one material
			// per submesh.
			get { return new[] { material }; }
			set { material = value.FirstOrDefault(); }
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer
	{
		public float velocityScale;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float depth;
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.camera).FirstOrDefault(c => c != null && c.enabled);
		public static Camera mainCamera => main;
		public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);

		/// <summary>Perspective projection of a world point into screen pixels (y up), z the distance along the view.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var p = transform.InverseTransformPoint(position);
			var r = pixelRect;
			float f = 1f / (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = r.width / r.height;
			float z = Mathf.Abs(p.z) < 1e-5f ? 1e-5f : p.z;
			return new Vector3(r.x + (p.x * f / aspect / z + 1f) * 0.5f * r.width, r.y + (p.y * f / z + 1f) * 0.5f * r.height, p.z);
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public float minEnergy = 1f;
		public float maxEnergy = 1f;
		public float minEmission = 10f;
		public float maxEmission = 10f;
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = { Color.white, Color.white, Color.white, Color.white, Color.white };
		public bool autodestruct;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			var o = System.Activator.CreateInstance<T>();
			Engine.Call(o, "Awake");
			Engine.Call(o, "OnEnable");
			return o;
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : System.Attribute
	{
		/// <summary>
		/// The type is ignored in this stub, so adding a component never adds the required one,
		/// unlike Unity, which adds it.
		/// </summary>
		public RequireComponent(System.Type type) { }
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class SerializeField : System.Attribute { }
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class HideInInspector : System.Attribute { }
}
