/*
 * Removes a missile with a spawned effect once it rises above y 20, or once it touches any
 * collider without a BuoyancyEffector2D. If that collider has a SelfExplode, it is set off too.
 * Explode spawns the eps prefab, unrotated, at the missile's position and then destroys the
 * missile.
 */
using UnityEngine;

public class MissileExplode : MonoBehaviour
{
    private Rigidbody2D rb2d;
    public GameObject eps;

    // Start is called before the first frame update
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (rb2d.transform.position.y > 20f)
        {
            Explode();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        // Colliders that carry a BuoyancyEffector2D let the missile pass through.
        if (other.GetComponent<BuoyancyEffector2D>() == null)
        {
            Explode();
            if (other.GetComponent<SelfExplode>() != null)
            {
                other.GetComponent<SelfExplode>().Explode();
            }
        }
    }

    void Explode()
    {
        Vector2 p = rb2d.transform.position;
        Vector3 v3 = new Vector3(p.x, p.y, 0);
        Quaternion q = Quaternion.identity;
        Instantiate(eps, v3, q);
        Destroy(gameObject);
    }
}
