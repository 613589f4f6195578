using UnityEngine;

namespace BB2
{
    public class CollisionLerp : MonoBehaviour
    {
        Vector3 scale;
        // Start is called before the first frame update
        void Start()
        {
            scale = new Vector3(1, 1, 1);
        }

        // Update is called once per frame
        void Update()
        {
            // Eases the scale back to 1 every frame, so any outside squash springs back.
            transform.localScale = Vector3.Lerp(transform.localScale, scale, Time.deltaTime * 5);
        }
    }
}
