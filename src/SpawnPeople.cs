/*
 * On each left mouse click while the toggle is on, casts a ray from the camera through the cursor
 * and places an unrotated manPrefab where the ray hits.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnPeople : MonoBehaviour
{
    public GameObject manPrefab;
    public Toggle toggle;
    public Camera cam;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {

            if (toggle.isOn)
            {
                // 512 is bit 9, so the ray only hits colliders on layer 9.
                int myLayerMask = 512;

                RaycastHit hit;
                // When the ray misses, nothing is spawned.
                if(Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, myLayerMask))
                {
                    Spawn(hit);
                }
                
            }
        
        }
    }

    void Spawn(RaycastHit hit)
    {
        Instantiate(manPrefab, hit.point, Quaternion.identity);
    }

}
