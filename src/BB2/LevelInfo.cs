/*
 * Per-level settings read by LevelBased and DetonatorControl: materials, floor rotation and
 * ping-pong movement, hole type, detonator waypoints and body, bomb pulsing and blast radius.
 */
using UnityEngine;

namespace BB2 {
    public class LevelInfo : MonoBehaviour {

        public Material cubesColor;
        public Material ringColor;
        public bool bonus;

        [Header("Rotation")]
        public Rotation rotation = Rotation.no;
        [Range(0,3)]
        public float speed = 0.3f;

        [Header("Movement")]
        public Move move;
        [Range(0, 3)]
        public float moveSpeed = 0.3f;
        [Range(0, 3)]
        public float range = 0.3f;

        [Header("Hole Type")]
        public Hole hole;

        [Header("Detonator")]
        public Detonator detonate = Detonator.no;
        [Header("Other")]
        public bool bombPulse;
        public Rigidbody rb;
        public GameObject pointsParent;

        public float radiusOfBoom;
    }
}
