// Part of the stand-in for Unity's engine: Ray, Physics.Raycast (hits the object the user pointed at), Physics2D.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            var target = Input.pointer;
            if (target == null || !target.activeInHierarchy) return false;
            var col = target.GetComponent<Collider>();
            if (col == null || !col.enabled) return false;
            hitInfo.m_Collider = col;
            return true;
        }
    }

    public struct RaycastHit2D
    {
        public Transform transform { get { return null; } }
    }

    // No 2D colliders exist in the stand-in, so a 2D ray meets nothing.
    public static class Physics2D
    {
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return new RaycastHit2D[0]; }
    }
}
