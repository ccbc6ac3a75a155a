// Stand-in for Unity's meshes, renderers, physics and camera (not Unity's code). Meshes hold real
// geometry and ray casts hit the triangles of mesh colliders; nothing is drawn. Left out: rendering,
// shaders' work, submeshes, every collider but the mesh collider, perspective cameras.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            triangles = new int[0];
        }
        /// <summary> Replaces the content with all the given meshes, each moved by its transform. </summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            List<Vector3> vs = new List<Vector3>(), ns = new List<Vector3>();
            List<int> ts = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                int offset = vs.Count;
                vs.AddRange(ci.mesh.vertices.Select(v => ci.transform.MultiplyPoint3x4(v)));
                for (int i = 0; i < ci.mesh.vertices.Length; i++)
                    ns.Add(i < ci.mesh.normals.Length ? ci.transform.MultiplyVector(ci.mesh.normals[i]).normalized : Vector3.zero);
                ts.AddRange(ci.mesh.triangles.Select(t => t + offset));
            }
            vertices = vs.ToArray();
            normals = ns.ToArray();
            triangles = ts.ToArray();
        }
        /// <summary> Only reorders data for the GPU in Unity; the geometry stays as it is. </summary>
        public void Optimize() { }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        Mesh filterMesh;
        /// <summary> An empty mesh is made when there is none. </summary>
        public Mesh mesh { get => filterMesh ??= new Mesh(); set => filterMesh = value; }
    }

    public class Collider : Component { }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary> Keeps the values set on it; "_Color" is the colour. </summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary> Nothing is drawn, so the shader is not kept. </summary>
        public Material(Shader shader) { }

        public Color color { get => values.TryGetValue("_Color", out object v) ? (Color)v : Color.white; set => SetColor("_Color", value); }

        public void SetColor(string name, Color value) { values[name] = value; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetVector(string name, Vector4 value) { values[name] = value; }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        Material rendererMaterial;
        /// <summary> A renderer made without one gets a white material of the standard shader. </summary>
        public Material material { get => rendererMaterial ??= new Material(Shader.Find("Standard")); set => rendererMaterial = value; }
        public bool receiveShadows { get; set; } = true;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary> The nearest hit on a triangle, either side, of the mesh colliders active in the hierarchy. </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            foreach (GameObject g in GameObject.scene.Where(g => g.activeInHierarchy))
            {
                MeshCollider c = g.GetComponent<MeshCollider>();
                if (c == null || c.sharedMesh == null)
                    continue;
                Vector3[] vs = c.sharedMesh.vertices.Select(v => g.transform.TransformPoint(v)).ToArray();
                int[] ts = c.sharedMesh.triangles;
                for (int i = 0; i + 2 < ts.Length; i += 3)
                {
                    float t = Intersect(ray, vs[ts[i]], vs[ts[i + 1]], vs[ts[i + 2]]);
                    if (t >= 0 && t < hit.distance)
                        hit = new RaycastHit { point = ray.origin + t * ray.direction, distance = t, collider = c };
                }
            }
            return hit.collider != null;
        }

        /// <summary> Distance along the ray to the triangle, or -1 when it misses (Moller-Trumbore). </summary>
        static float Intersect(Ray ray, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(ray.direction, e2);
            float det = Vector3.Dot(e1, p);
            if (Mathf.Abs(det) < 1e-8f)
                return -1;
            Vector3 s = ray.origin - a, q = Vector3.Cross(s, e1);
            float u = Vector3.Dot(s, p) / det, v = Vector3.Dot(ray.direction, q) / det;
            if (u < 0 || v < 0 || u + v > 1)
                return -1;
            return Vector3.Dot(e2, q) / det;
        }
    }

    /// <summary> An orthographic camera. </summary>
    public class Camera : Behaviour
    {
        /// <summary> Half the height of the view, in world units. </summary>
        public float orthographicSize { get; set; } = 5;

        /// <summary> The first enabled camera active in the hierarchy. </summary>
        public static Camera main => GameObject.scene.Where(g => g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary> A ray along the view from the screen point, in pixels from the bottom left. </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float unit = orthographicSize * 2 / Screen.height;
            Vector3 offset = new Vector3((pos.x - Screen.width / 2f) * unit, (pos.y - Screen.height / 2f) * unit, 0);
            return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}
