// Part of the stand-in for Unity's engine: Collider and BoxCollider (a switch that Physics.Raycast reads).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }
}
