// Part of the stand-in for Unity's engine: UnityEngine.Camera (projection math only; nothing is drawn).
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        float? aspectSet;
        const float orthographicSize = 5f;
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public RenderTexture targetTexture { get; set; }
        public float aspect { get { return aspectSet ?? (float)Screen.width / Screen.height; } set { aspectSet = value; } }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var g in EngineHost.AllLiveObjects())
                {
                    if (!g.activeInHierarchy || !g.CompareTag("MainCamera")) continue;
                    var c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        // Nothing renders here: the target texture stays blank.
        public void Render() { }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

        // Half the view height at the point's depth: fixed for an orthographic camera (Unity's default size 5).
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = orthographic ? orthographicSize : p.z * TanHalf;
            return new Vector3(0.5f + 0.5f * p.x / (h * aspect), 0.5f + 0.5f * p.y / h, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float nx = 2f * pos.x / Screen.width - 1f, ny = 2f * pos.y / Screen.height - 1f;
            if (orthographic)
                return new Ray(transform.position + transform.rotation * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0f), transform.forward);
            Vector3 dir = new Vector3(nx * TanHalf * aspect, ny * TanHalf, 1f);
            return new Ray(transform.position, transform.rotation * dir.normalized);
        }
    }
}
