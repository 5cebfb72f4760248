// Stand-in for the Unity engine's cameras, renderers, meshes, materials, textures and old GUI elements; nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public float fieldOfView = 60;

        /// The enabled camera tagged MainCamera.
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
        /// Perspective projection: x and y from 0 to 1 across the view, z the distance in front.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = (float)Math.Tan(fieldOfView * Math.PI / 360), w = h * Screen.width / Screen.height;
            return new Vector3(0.5f + p.x / (p.z * w) / 2, 0.5f + p.y / (p.z * h) / 2, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        internal bool Sees(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        internal bool instance;
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { m_Materials = new[] { value }; }
        }
        /// Reading it makes this renderer's own copy, named "X (Instance)".
        public Material material
        {
            get
            {
                if (m_Materials.Length > 0 && m_Materials[0] != null && !m_Materials[0].instance)
                    m_Materials[0] = Copy(m_Materials[0]);
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
        public Material[] sharedMaterials
        {
            get { return m_Materials.ToArray(); }
            set { m_Materials = value.ToArray(); }
        }
        static Material Copy(Material m) { return new Material(m) { name = m.name + " (Instance)", instance = true }; }
        /// Enabled, active and inside an enabled camera's view.
        public bool isVisible
        {
            // Visibility here tests only transform.position against each enabled camera and
            // ignores cullingMask; Unity tests the renderer's bounds against what cameras actually
            // rendered.
            get { return enabled && gameObject.activeInHierarchy && Object.FindObjectsOfType<Camera>().Any(c => c.enabled && c.Sees(transform.position)); }
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int vertexCount { get { return vertices.Length; } }
        /// Each instance's vertices moved by its matrix, one after another.
        public void CombineMeshes(CombineInstance[] combine)
        {
            // Only vertices are combined and subMeshIndex is ignored, while Unity also merges
            // triangles, normals and other mesh data.
            vertices = combine.SelectMany(c => c.mesh.vertices.Select(v => c.transform.MultiplyPoint(v))).ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
        public int subMeshIndex;
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f);
    }

    public class GUIElement : Behaviour { }
    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }
    public class GUIText : GUIElement
    {
        Material mat;
        public Material material { get { return mat ?? (mat = new Material { name = "Font Material" }); } set { mat = value; } }
    }

    public class Canvas : Behaviour { }
}
