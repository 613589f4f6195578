/*
 * Spawns falling, spinning cubes at a fixed interval and, on a slower interval, a red warning
 * marker followed one second later by a bomb at the same spot, until the shared IdleAdmin instance
 * reports the game stopped.
 */
using UnityEngine;
using System.Collections;

public class BlockSpawner : MonoBehaviour {

    public float timeBlocksSpawn = .5f;
    public GameObject redZone;
    public Transform spawnPos;
    public Transform parForAll;
    public GameObject cube;
    public GameObject bomb;

    float timeBombSpawn;
    Vector3 size;
    int i;

    void Start () {
        
        // A negative inspector value means the interval comes from the saved "time" preference.
        if(timeBlocksSpawn < 0)
        {
            timeBlocksSpawn = PlayerPrefs.GetFloat("time");
        }
        // Bombs wait 2.9 times the block interval: with the default 0.5 s for blocks, bombs wait
        // 1.45 s plus the one-second warning.
        timeBombSpawn = timeBlocksSpawn + timeBlocksSpawn * 1.9f;
        StartCoroutine(spawnBlocks());
        StartCoroutine(spawnBombs());
        size = cube.transform.localScale;
	}

    IEnumerator spawnBlocks()
    {
        while (!IdleAdmin.instance.stopGame)
        {
            Vector3 rndPos;
            // Integer Random.Range excludes the maximum, so x falls in -4..3 and z in -9..2.
            rndPos.x = Random.Range(-4, 4);
            rndPos.z = Random.Range(-9, 3);
            rndPos.y = 15;
            GameObject newCube = Instantiate(cube);
            newCube.transform.position = rndPos;
            newCube.GetComponent<Rigidbody>().AddTorque(Random.Range(-200, 200), Random.Range(-200, 200), Random.Range(-200, 200), ForceMode.Impulse);

            yield return new WaitForSeconds(timeBlocksSpawn);
           
        }
    }

    IEnumerator spawnBombs()
    {
        while (!IdleAdmin.instance.stopGame)
        {
            Vector3 pos;
            pos.x = Random.Range(-4, 4);
            pos.z = Random.Range(-9, 3);
            pos.y = 15;
            yield return new WaitForSeconds(timeBombSpawn);
            GameObject newRedZone = Instantiate(redZone, parForAll);
            newRedZone.transform.position = new Vector3(pos.x, 0.1f, pos.z);
            Destroy(newRedZone,2);
            yield return new WaitForSeconds(1);
            GameObject newBomb = Instantiate(bomb);
            newBomb.transform.position = pos;
        }
    }

    void Update () {

		
	}
}
