// Stand-in for UnityEngine's collider, rigidbody and collision types: they keep their shape and
// settings; no physics is simulated, so no collision or trigger message is ever sent.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider { }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    // A kinematic body ignores forces; otherwise a force changes the kept velocity as over one
    // fixed step of a body of mass 1.
    public sealed class Rigidbody2D : Component
    {
        internal Vector2 velocity;

        public bool isKinematic { get; set; }

        public void AddForce(Vector2 force)
        {
            if (!isKinematic) velocity += force * Time.fixedDeltaTime;
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider) { this.collider = collider; }

        public Collider2D collider { get; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }
}
