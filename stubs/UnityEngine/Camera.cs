// Stand-in for the Unity engine: Camera, a projection of world points onto the screen (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Every Camera made, in creation order.</summary>
        private static readonly List<Camera> AllCameras = new List<Camera>();

        [SerializeField] private float m_FieldOfView = 60f;

        public Camera()
        {
            AllCameras.Add(this);
        }

        /// <summary>The first enabled Camera on an active scene object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                AllCameras.RemoveAll(camera => camera == null);
                foreach (Camera camera in AllCameras)
                {
                    GameObject owner = camera.gameObject;
                    if (owner != null && camera.enabled && owner.IsInScene && owner.activeInHierarchy && owner.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        /// <summary>
        /// Screen pixels of a world point (z = distance in front of the camera): perspective with the
        /// vertical field of view, centred on the camera's position.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float distance = Math.Abs(local.z) > 1e-6f ? local.z : 1e-6f;
            float halfHeight = distance * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfWidth = halfHeight * aspect;
            return new Vector3(local.x / halfWidth * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
        }
    }
}
