using UnityEngine;

/// <summary>
/// Blows up its object when a missile hits it, leaving the explosion effect where it stood.
/// </summary>
public class SelfExplode : MonoBehaviour
{
    public GameObject eps;

    public void Explode()
    {
        Vector2 p = transform.position;
        Instantiate(eps, new Vector3(p.x, p.y, 0), Quaternion.identity);
        Destroy(gameObject);
    }
}
