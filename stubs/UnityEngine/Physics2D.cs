// Stand-in for Unity's 2D physics: Rigidbody2D, box and circle colliders as bounds, trigger messages and the
// Physics2D queries, plain.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum RigidbodySleepMode2D { NeverSleep, StartAwake, StartAsleep }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag;
        public bool simulated = true;
        public bool freezeRotation;
        public RigidbodyConstraints2D constraints;
        public RigidbodyType2D bodyType;
        public RigidbodySleepMode2D sleepMode = RigidbodySleepMode2D.StartAwake;
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public Vector2 position { get => transform.position; set => transform.position = value; }
        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode) { }
        public void MovePosition(Vector2 p) { position = p; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Vector2 point, normal;
        public float distance;
        public Collider2D collider;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        internal static void Reset() { }
        internal static void Step(float dt) { }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5) => default;
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -5) => null;
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -5) => new Collider2D[0];
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = -5) => null;
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
    }
}
