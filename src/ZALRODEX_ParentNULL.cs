using UnityEngine;

public class ZALRODEX_ParentNULL : MonoBehaviour {

    public bool onParentNULL;

	// Use this for initialization
	void Start () {

        // Runs in Start, so ObjectsCtrl.objectsCtrl must already be assigned by then.
        ObjectsCtrl.objectsCtrl.onEnableBombParentNull = onParentNULL;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
