// Stand-in for the Unity engine (not Unity's code): built-in components, with no renderer or physics engine.
using System;

namespace UnityEngine
{
    /// <summary>An orthographic projection along the camera's forward axis.</summary>
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        /// <summary>Half the screen's height in world units.</summary>
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                // Unity returns the first enabled Camera tagged MainCamera. Here the result is
                // only the Camera on the one object FindGameObjectWithTag gives, or null if that
                // object has none.
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

        public Ray ScreenPointToRay(Vector3 screenPoint)
        {
            Quaternion r = transform.rotation;
            Vector3 origin = transform.position
                + (r * Vector3.right) * ((screenPoint.x - Screen.width / 2f) / PixelsPerUnit)
                + (r * Vector3.up) * ((screenPoint.y - Screen.height / 2f) / PixelsPerUnit);
            return new Ray(origin, r * Vector3.forward);
        }

        /// <summary>The inverse of ScreenPointToRay, for the host.</summary>
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Quaternion r = transform.rotation;
            Vector3 d = world - transform.position;
            return new Vector3(Vector3.Dot(d, r * Vector3.right) * PixelsPerUnit + Screen.width / 2f,
                               Vector3.Dot(d, r * Vector3.up) * PixelsPerUnit + Screen.height / 2f,
                               Vector3.Dot(d, r * Vector3.forward));
        }
    }

    /// <summary>A box of the given size in local units, scaled by localScale and centred on the object.</summary>
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 c = transform.position, s = transform.localScale;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] dir = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { c.x - size.x * s.x / 2, c.y - size.y * s.y / 2, c.z - size.z * s.z / 2 };
            float[] max = { c.x + size.x * s.x / 2, c.y + size.y * s.y / 2, c.z + size.z * s.z / 2 };
            float tMin = 0f, tMax = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return false;
            }
            hitInfo.distance = tMin;
            hitInfo.point = ray.origin + ray.direction * tMin;
            return true;
        }
    }

    public class Material
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = Vector2.one;
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source)
        {
            color = source.color;
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
        bool ownCopy;

        /// <summary>The renderer's own copy, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownCopy) { sharedMaterial = new Material(sharedMaterial); ownCopy = true; }
                return sharedMaterial;
            }
        }

        /// <summary>A unit mesh scaled by localScale.</summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }

        internal override Component CloneFor(GameObject owner)
        {
            Renderer r = (Renderer)base.CloneFor(owner);
            r.ownCopy = false;
            return r;
        }
    }

    public class GUIText : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor anchor;
        public TextAlignment alignment;
        public Vector2 pixelOffset;
    }

    public class GUITexture : Behaviour
    {
        public Color color = Color.white;
        public Rect pixelInset;
    }

    public class Mesh
    {
        Vector2[] uvs = new Vector2[0];
        /// <summary>A copy each way, as in the engine.</summary>
        public Vector2[] uv
        {
            get { return (Vector2[])uvs.Clone(); }
            set { uvs = (Vector2[])value.Clone(); }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }
}
