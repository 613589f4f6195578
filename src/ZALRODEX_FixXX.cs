using UnityEngine;

public class ZALRODEX_FixXX : MonoBehaviour
{

    public float distance = 1;

    /// <summary>
    /// Scales the position from the world origin; screens taller than 2:1 push it out by 15%.
    /// </summary>
    void Awake()
    {

        UpdateMargins();
        transform.position = transform.position * distance;

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateMargins()
    {
        // The float cast keeps the ratio exact; 2400/1080 is about 2.22, which counts as tall.
        if ((float)Screen.height / Screen.width > 2)
        {
            distance =1.15f;
        }
        else
        {
            distance = 1;
        }
    }

}
