using UnityEngine;

public class MissilePool : MonoBehaviour
{
    public static MissilePool singleton;
    public GameObject missilePrefabs;
    public float missileOffsetX = 3;
    public float missileOffsetY = 1;

    private CarController taxi;

    void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
        }
        taxi = CarController.singleton;
    }

    void Start()
    {
        if (!taxi)
        {
            taxi = CarController.singleton;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LauchMissile()
    {
        Quaternion rotation = taxi.transform.rotation;

        // Rotates the local offset (missileOffsetX, missileOffsetY) by the taxi's z angle in
        // radians. At 0 degrees the spawn point is 3 right and 1 up; at 90 degrees it is 1 left
        // and 3 up.
        float mx = missileOffsetX * Mathf.Cos(((rotation.eulerAngles.z * 2 * Mathf.PI) / 360)) - missileOffsetY * Mathf.Sin(((rotation.eulerAngles.z * 2 * Mathf.PI) / 360));
        float my = missileOffsetX * Mathf.Sin(((rotation.eulerAngles.z * 2 * Mathf.PI) / 360)) + missileOffsetY * Mathf.Cos(((rotation.eulerAngles.z * 2 * Mathf.PI) / 360));

        Vector3 p = new Vector3(taxi.transform.position.x + mx, taxi.transform.position.y + my, 0);
        GameObject m = Instantiate(missilePrefabs, p, rotation);
        Rigidbody2D m_rb2d = m.GetComponent<Rigidbody2D>();
        // The missile inherits the taxi's velocity so it does not lag behind a moving car.
        m_rb2d.velocity = taxi.GetComponent<Rigidbody2D>().velocity;
    }
}
