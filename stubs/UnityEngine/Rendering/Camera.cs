// Stand-in for the Unity engine: Camera, an axis-aligned orthographic view on a fixed 1920x1080 screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// A fixed screen size, where Unity uses the real screen or render target.
        /// </summary>
        const float Width = 1920f, Height = 1080f;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in Engine.Live<Camera>())
                    if (camera.enabled && camera.tag == "MainCamera") return camera;
                return null;
            }
        }

        public Color backgroundColor { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get { return Width / Height; } }

        float UnitsPerPixel { get { return 2f * orthographicSize / Height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(p.x + (position.x - Width / 2) * UnitsPerPixel, p.y + (position.y - Height / 2) * UnitsPerPixel, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3((position.x - p.x) / UnitsPerPixel + Width / 2, (position.y - p.y) / UnitsPerPixel + Height / 2, position.z - p.z);
        }

        /// <summary>
        /// The direction is always world +z, where Unity's ray follows the camera's rotation.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), new Vector3(0f, 0f, 1f));
        }
    }
}
