/*
 * Seeds saved progress keys on first launch, then shows oldBase. "stupen" starts at 1 if it is
 * missing. "fakeReverse" is copied from "fakeLevel2" when that key exists and is 1 otherwise, and
 * an existing "fakeReverse" is left unchanged.
 */
using UnityEngine;
public class RoomSMain : MonoBehaviour
{
    private void Start()
    {
        if (!PlayerPrefs.HasKey("stupen"))
        {
            PlayerPrefs.SetInt("stupen", 1);
        }
        if(!PlayerPrefs.HasKey("fakeReverse")){
            if(PlayerPrefs.HasKey("fakeLevel2")){
                PlayerPrefs.SetInt("fakeReverse", PlayerPrefs.GetInt("fakeLevel2"));
            }
            else{
                PlayerPrefs.SetInt("fakeReverse", 1);
            }
        }
        oldBase.SetActive(true);
    }

    public GameObject oldBase;
    public GameObject Base;
    public MeshRenderer[] cirlces;
    public GameObject animation;
    public GameObject crown;
    public TMPro.TextMeshPro[] text;
    int stupen;
    public Material currentLevel;
    public Material nextLevel;
    public Material passedLevel;
}
