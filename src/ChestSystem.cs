using UnityEngine;

/// <summary>
/// Counts the chest keys collected in levels, kept in PlayerPrefs "keys".
/// </summary>
public class ChestSystem : MonoBehaviour
{
    public void PlusKey()
    {
        PlayerPrefs.SetInt("keys", PlayerPrefs.GetInt("keys") + 1);
    }
}
