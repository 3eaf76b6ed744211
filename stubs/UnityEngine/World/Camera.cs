// Stand-in for UnityEngine's Camera and CameraClearFlags (see README): nothing is rendered; the settings are kept, and
// WorldToScreenPoint projects through the camera's transform, field of view, viewport rect and the Screen size.
namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

    public class Camera : Behaviour
    {
        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public float farClipPlane = 1000f;
        /// <summary>Viewport rect in screen fractions (0..1).</summary>
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        float[] m_LayerCullDistances = new float[32];

        /// <summary>Per-layer cull distances (0 = the far plane); copied in and out.</summary>
        public float[] layerCullDistances
        {
            get => (float[])m_LayerCullDistances.Clone();
            set
            {
                var d = new float[32];
                if (value != null) System.Array.Copy(value, d, System.Math.Min(32, value.Length));
                m_LayerCullDistances = d;
            }
        }

        /// <summary>The first active, enabled camera tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// Screen pixels (x from the left, y from the bottom) of a world point under a perspective projection; z is its
        /// depth in world units along the camera's forward (negative behind the camera).
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position, forward = t.forward, up = t.up, right = Vector3.Cross(up, forward);
            float x = Vector3.Dot(d, right), y = Vector3.Dot(d, up), z = Vector3.Dot(d, forward);
            float pixelX = rect.x * Screen.width, pixelY = rect.y * Screen.height;
            float pixelWidth = rect.width * Screen.width, pixelHeight = rect.height * Screen.height;
            float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = pixelHeight != 0f ? pixelWidth / pixelHeight : 1f;
            float ndcX = x / (z * tanHalf * aspect), ndcY = y / (z * tanHalf);
            return new Vector3(pixelX + (ndcX + 1f) * 0.5f * pixelWidth, pixelY + (ndcY + 1f) * 0.5f * pixelHeight, z);
        }
    }
}
