// Stand-in for UnityEngine.Camera (Unity engine): no rendering; a perspective or orthographic projection
// built from the camera's transform (position and rotation, scale ignored) and Screen.width/height.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float depth;

        /// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera cam in Object.FindObjectsOfType<Camera>())
                {
                    if (cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.CompareTag("MainCamera"))
                        return cam;
                }
                return null;
            }
        }

        public int pixelWidth { get { return Math.Max(1, Screen.width); } }
        public int pixelHeight { get { return Math.Max(1, Screen.height); } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        /// <summary>A ray from the near plane through the screen point (pixels, origin bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Quaternion rot = transform.rotation;
            if (orthographic)
            {
                Vector3 local = ScreenToCameraLocal(position, nearClipPlane);
                return new Ray(transform.position + rot * local, rot * Vector3.forward);
            }
            Vector3 onNear = ScreenToCameraLocal(position, nearClipPlane);
            return new Ray(transform.position + rot * onNear, (rot * onNear).normalized);
        }

        /// <summary>Pixels of the world point on the screen; z is its distance along the camera's forward axis.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH, halfW;
            if (orthographic)
            {
                halfH = orthographicSize;
                halfW = halfH * aspect;
            }
            else
            {
                float tan = (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
                halfH = tan * local.z;
                halfW = halfH * aspect;
            }
            float nx = halfW != 0f ? local.x / halfW : 0f;
            float ny = halfH != 0f ? local.y / halfH : 0f;
            return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, local.z);
        }

        // Camera-space point (x right, y up, z forward) seen at the screen point, at the given depth.
        Vector3 ScreenToCameraLocal(Vector3 screen, float z)
        {
            float nx = screen.x / pixelWidth * 2f - 1f;
            float ny = screen.y / pixelHeight * 2f - 1f;
            if (orthographic)
                return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, z);
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
            return new Vector3(nx * tan * aspect * z, ny * tan * z, z);
        }
    }
}
