/*
 * Holds string arrays filled in the inspector and publishes this instance through the static async
 * field in Awake, so other components can read the arrays; Start and Update are empty.
 */
using UnityEngine;

public class AsyncArrays : MonoBehaviour
{

   
    public static AsyncArrays async;
    public string[] learnLevelsBB1;
    public string[] levelsBB1;
    public string[] learnLevelsBB2;
    public string[] levelsBB2;
    public string[] learnLevelsBB3;
    public string[] levelsBB3;
    public string[] bigLearnLevelsBB1;
    public string[] bigLevelsBB1;
    public string[] learnLevelsBB1Big;
    public string[] levelsBB1Big;
    public string[] BigLevels;
    public string[] bigLevelsBase;
    public string[] bigLearnBase;
    public string[] revolutionLearn;
    public string[] revolution;
    public string[] oldLearn;
    public string[] oldBase;
    void Awake()
    {
        async = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
