// Stand-in for the Unity engine: meshes, materials, shaders and the camera hold their data; nothing
// is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];

        public Mesh()
        {
        }

        internal Mesh(Mesh source)
        {
            vertices = (Vector3[])source.vertices.Clone();
            triangles = (int[])source.triangles.Clone();
            normals = (Vector3[])source.normals.Clone();
        }

        /// <summary>Each vertex gets the normalized sum of the normals of the triangles it is in.</summary>
        public void RecalculateNormals()
        {
            normals = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3) {
                Vector3 a = vertices[triangles[i]];
                Vector3 ab = vertices[triangles[i + 1]] - a;
                Vector3 ac = vertices[triangles[i + 2]] - a;
                Vector3 normal = new Vector3(ab.y * ac.z - ab.z * ac.y, ab.z * ac.x - ab.x * ac.z, ab.x * ac.y - ab.y * ac.x);
                for (int corner = 0; corner < 3; corner++)
                    normals[triangles[i + corner]] += normal;
            }
            for (int i = 0; i < normals.Length; i++)
                if (normals[i].magnitude > 0)
                    normals[i] = normals[i] * (1 / normals[i].magnitude);
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        bool ownsMesh;

        /// <summary>The first read gives the filter its own mesh.</summary>
        public Mesh mesh
        {
            get
            {
                if (!ownsMesh) {
                    sharedMesh = sharedMesh is null ? new Mesh() : new Mesh(sharedMesh);
                    ownsMesh = true;
                }
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
                ownsMesh = false;
            }
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool ownsMaterial;

        /// <summary>The first read gives the renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial) {
                    // The copy keeps the shared material's name, unlike Unity, which appends "
                    // (Instance)".
                    sharedMaterial = new Material(sharedMaterial);
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownsMaterial = false;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Shader shader;

        public Color color;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            color = source.color;
            floats = new Dictionary<int, float>(source.floats);
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(Shader.PropertyToID(name), value);
        }

        public void SetFloat(int nameID, float value)
        {
            floats[nameID] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            floats.TryGetValue(Shader.PropertyToID(name), out value);
            return value;
        }
    }

    public class Shader : Object
    {
        internal static readonly HashSet<string> known = new HashSet<string>();
        static readonly Dictionary<string, int> propertyIDs = new Dictionary<string, int>();

        Shader(string name)
        {
            this.name = name;
        }

        /// <summary>Null unless the host has made the name known.</summary>
        public static Shader Find(string name)
        {
            // Each call makes a new Shader, so two finds of one name are not ==, unlike Unity,
            // which gives the same shader object.
            return known.Contains(name) ? new Shader(name) : null;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!propertyIDs.TryGetValue(name, out id))
                propertyIDs[name] = id = propertyIDs.Count + 1;
            return id;
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;

        /// <summary>The scene's first camera.</summary>
        public static Camera main
        {
            get
            {
                List<Camera> cameras = Engine.FindAll<Camera>();
                return cameras.Count > 0 ? cameras[0] : null;
            }
        }
    }
}
