using UnityEngine;

public class ParticleSystemAutoDestroy : MonoBehaviour
{
    private ParticleSystem ps;

    // Start is called before the first frame update
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // Waits until every particle has died, then removes the effect object.
        if (ps && !ps.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
