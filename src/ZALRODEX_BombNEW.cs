using UnityEngine;

/// <summary>
/// Empty component; it has no behaviour.
/// </summary>
public class ZALRODEX_BombNEW : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
