using UnityEngine;
using UnityEngine.UI;

public class ZALRODEX_ManagerNEW : MonoBehaviour
{

    public LevelBased levelBased;

    [Header("UI")]

    public Text textProcent;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Updated after the frame's block counting so the percent is current.
    /// </summary>
    void LateUpdate(){


        // For 30 of 120 blocks this shows 25%.
        textProcent.text = ((int)((levelBased.currentBlock / levelBased.maxBlock)*100)).ToString() + "%";

    }
}
