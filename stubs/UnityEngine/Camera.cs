// Stand-in for the Unity engine (UnityEngine): Camera (Camera.main, orthographic or perspective
// projection for WorldToViewportPoint, depthTextureMode) and DepthTextureMode. Nothing is drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public DepthTextureMode depthTextureMode;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Component c in PlayerLoop.components)
                {
                    if (c is Camera cam && !cam.isDestroyed && cam.enabled && cam.CompareTag("MainCamera") && cam.gameObject.activeInHierarchy)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        // (0, 0) at the bottom left of the view, (1, 1) at the top right; z is the distance ahead.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            Vector3 d = Transform.Inverse(transform.rotation) * new Vector3(position.x - p.x, position.y - p.y, position.z - p.z);
            float aspect = (float)Screen.width / Screen.height;
            float halfHeight = orthographic ? orthographicSize : d.z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            if (halfHeight == 0f)
            {
                return new Vector3(0.5f, 0.5f, d.z);
            }
            return new Vector3(0.5f + d.x / (2f * halfHeight * aspect), 0.5f + d.y / (2f * halfHeight), d.z);
        }
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }
}
