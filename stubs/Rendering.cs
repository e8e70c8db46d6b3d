// Stand-in for Unity's rendering, sound and animation: nothing is drawn or heard; renderers, meshes,
// materials, cameras, audio sources and animators keep the state the scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		/// <summary>
		/// Any name returns a shader, created and cached on first use; Unity's Shader.Find gives
		/// null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => shaders.TryGetValue(name, out var s) ? s : shaders[name] = new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			properties = new Dictionary<string, object>(source.properties);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string property, Color value) => properties[property] = value;
		public Color GetColor(string property) => properties.TryGetValue(property, out var v) ? (Color)v : Color.white;
		public void SetFloat(string property, float value) => properties[property] = value;
	}

	public class Texture2D : Object { }

	public class Sprite : Object { }

	public class Mesh : Object
	{
		Vector3[] points = new Vector3[0];

		/// <summary>
		/// The getter returns the stored array itself, so edits to it change the mesh; Unity's
		/// Mesh.vertices returns a copy.
		/// </summary>
		public Vector3[] vertices { get => points; set { points = value; bounds = Bounds.FromPoints(value); } }
		public Bounds bounds { get; private set; }

		public void CombineMeshes(CombineInstance[] combine) => vertices = combine.SelectMany(c => c.mesh.vertices.Select(c.transform.MultiplyPoint3x4)).ToArray();
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		[SerializeField]
		Mesh meshData;
		/// <summary>
		/// This returns the same mesh as sharedMesh; Unity's MeshFilter.mesh instead gives the
		/// filter its own copy on first access.
		/// </summary>
		public Mesh mesh { get => meshData; set => meshData = value; }
		public Mesh sharedMesh { get => meshData; set => meshData = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int lightmapIndex = -1;
		public Vector4 lightmapScaleOffset;
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
		public bool receiveShadows = true;
		[SerializeField]
		Material[] materialList = new Material[0];
		bool instanced;

		public Material[] sharedMaterials { get => materialList.ToArray(); set { materialList = value.ToArray(); instanced = false; } }
		public Material sharedMaterial { get => materialList.FirstOrDefault(); set => sharedMaterials = new[] { value }; }

		/// <summary>Like Unity: the first access gives this renderer its own copies, named "... (Instance)".</summary>
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					materialList = materialList.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
					instanced = true;
				}
				return materialList.ToArray();
			}
			set => sharedMaterials = value;
		}

		public Material material { get => materials.FirstOrDefault(); set => sharedMaterial = value; }

		public Bounds bounds
		{
			get
			{
				var mesh = GetComponent<MeshFilter>()?.sharedMesh;
				return mesh == null ? new Bounds(transform.position, Vector3.zero) : Collider.Box(transform, mesh.bounds.center, mesh.bounds.size);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class LightmapData
	{
		public Texture2D lightmapColor;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	public class Camera : MonoBehaviour
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class AudioClip : Object { }

	public class AudioSource : MonoBehaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = clip != null;
		public void Stop() => isPlaying = false;
	}

	public class Animator : MonoBehaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		/// <summary>For the host: the bool parameters set so far.</summary>
		public IReadOnlyDictionary<string, bool> Bools => bools;
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
