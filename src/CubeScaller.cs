using UnityEngine;

/// <summary>
/// Shrinks its own object away, then destroys it.
/// </summary>
public class CubeScaller : MonoBehaviour
{
    void Update()
    {
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 2);
        if (transform.localScale.y < 0.08f)
        {
            Destroy(gameObject);
        }
    }
}
