/*
 * Grows an explosion object out of its bomb parent and then removes the bomb. Boom, also bound to
 * the B key, sets a target scale, hides the parent's mesh, throws the parent's second child free
 * with physics and spawns the ps prefab. While detonating, Update eases this object's scale toward
 * the target and destroys the parent once it is close. Trigger contacts in that window push Player
 * and coin objects away and delete planeOpora objects.
 */
using UnityEngine;

namespace BB2
{
    public class BoomBomb : MonoBehaviour
    {

        Vector3 size;
        bool detonate;
        /// <summary>
        /// This is the tolerance for ending the growth, a tenth of the parent's x scale at Start,
        /// because the lerp only approaches its target.
        /// </summary>
        float parentPercentX;
        public GameObject ps;
        public float radius = 1f;

        // Start is called before the first frame update
        void Start()
        {
            size = transform.localScale;
            parentPercentX = transform.parent.localScale.x * 0.1f;
        }

        public void Boom()
        {
            Debug.Log("BOOBMTHFCK");
            detonate = true;
            // The target scale is the parent's scale times radius, so a parent scale of 2 and a
            // radius of 3 give 6.
            size = transform.parent.localScale * radius;
            transform.parent.GetComponent<MeshRenderer>().enabled = false;



            // The parent's child at index 1, if it has one, is flung away.
            Transform child = transform.parent.childCount > 1 ? transform.parent.GetChild(1) : null;
            if (child != null)
            {


                Vector3 v = child.position - transform.position;
                Vector3 forceDir = v / v.magnitude;
                child.SetParent(null);
                child.gameObject.AddComponent<Rigidbody>().AddForce(forceDir * 13f, ForceMode.Impulse);
            }
            Instantiate(ps, transform.parent.position, Quaternion.identity);
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.B))
            {
                Boom();
            }
            if (detonate == true)
            {
                transform.localScale = Vector3.Lerp(transform.localScale, size, Time.deltaTime * 10f);
                // With a target of 6 and a tolerance of 0.2, the parent is destroyed once local x
                // reaches 5.8.
                if (transform.localScale.x >= size.x - parentPercentX)
                {
                    detonate = false;
                    Destroy(transform.parent.gameObject);
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (detonate == true)
            {
                if (other.tag == "Player" || other.tag == "coin")
                {
                    Vector3 v = other.transform.position - transform.position;
                    Vector3 forceDir = v / v.magnitude;
                    other.GetComponent<Rigidbody>().AddForce(forceDir * 13f, ForceMode.Impulse);
                }
                if (other.tag == "planeOpora")
                {
                    Destroy(other.gameObject);
                }
            }
        }
    }
}
