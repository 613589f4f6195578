/*
 * Builds a pulse visual for the object it sits on. Start reads the mesh from the object's own
 * MeshFilter, or from its first child's when the object is tagged "power". The mesh name then sets
 * min, scaleOfMesh and a material taken from Admins.ads. InstantiateTransparent adds a
 * "PulseVisual" child that shares that mesh and material, with shadows off. Objects not tagged
 * "power" also get a copy of bigSphere as a child, shrunk to zero scale.
 */
using UnityEngine;

namespace BB2 {
    public class Pulse : MonoBehaviour {
        private Vector3 startPos;
        private Vector3 vectorOne;

        private Vector3 scale;

        private Vector3 scaleOfMesh;
        public GameObject bigSphere;
        public GameObject bigSphereGo;
        public GameObject transparentGo;
        public GameObject transparent;
        private Mesh meshOfParent;
        private bool ping;
        private float radius;
        private Vector3 radiusVector;
        private Vector3 scaleOfPulse;
        private float min;
        private MeshRenderer mr;
        private Material mat;
        bool mass;
        void Start() {
            vectorOne = new Vector3(1, 1, 1);
            startPos = transform.position;
            if (gameObject.tag != "power") {
                // Stores the prefab's scale before the clone is set to zero, so its full size
                // stays known.
                scale = bigSphere.transform.localScale;
                bigSphereGo = GameObject.Instantiate(bigSphere, transform);
                bigSphereGo.transform.localScale = Vector3.zero;
            }
            string meshName = null;
            if (gameObject.tag != "power") {
                meshName = GetComponent<MeshFilter>().mesh.name;
            }
            else
            {
                meshName = transform.GetChild(0).GetComponent<MeshFilter>().mesh.name;
            }
            // Unity appends " Instance" to the name of a mesh read through MeshFilter.mesh, so
            // each name compared here carries that suffix.
            if (meshName == "Объект_Куб Instance") {
                scaleOfMesh = vectorOne*1.55f;
                min = 1.5f;
                mat = Admins.ads.bombTransparent;
            }
            else if (meshName == "1 Instance") {
                min = 1.2f;
                scaleOfMesh = vectorOne * 1.54f;
                mat = Admins.ads.bombTransparent;
            }
            else if (meshName == "Объект_Пирамида Instance") {
                min = 3;
                scaleOfMesh = vectorOne * 1.8f;
                mat = Admins.ads.bombTransparent;
            }
            else if (meshName == "Lightning Instance") {
                min = 3;
                scaleOfMesh = vectorOne * 1.5f;
                Debug.Log("Detonator");
                big = false;
                mat = Admins.ads.detorMaterial;
            }
            else {
                min = 1;
            }
            InstantiateTransparent();
        }
        void InstantiateTransparent()
        {
            if (gameObject.tag != "power")
            {
                meshOfParent = GetComponent<MeshFilter>().mesh;
            }
            else
            {
                meshOfParent = transform.GetChild(0).GetComponent<MeshFilter>().mesh;
            }
            // An empty template is cloned under this transform and then destroyed, so only the
            // parented copy remains.
            transparentGo = new GameObject();
            transparent = Instantiate(transparentGo, transform);
            Destroy(transparentGo);
            transparent.name = "PulseVisual";
            transparent.AddComponent<MeshFilter>().mesh = meshOfParent;
            mr = transparent.AddComponent<MeshRenderer>();
            mr.material = mat;
            mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }
        /// <summary>
        /// Only the "Lightning Instance" branch in Start sets this flag to false.
        /// </summary>
        private bool big = true;
        void Update() {
            
        }
    }
}
