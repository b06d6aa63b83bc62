using UnityEngine;

/// <summary>
/// Pushes the car body with an impulse of force, given in the car's own axes. The car carries two:
/// one for the speed-up and one for the jump.
/// </summary>
public class SpeedUpController : MonoBehaviour
{
    public Vector2 force;
    /// <summary>
    /// The part of force that a little speed-up (a flat landing) gives.
    /// </summary>
    public float littleSpeedUpRate = 0.2f;

    private Rigidbody2D rb2d;

    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    public void SpeedUp()
    {
        rb2d.AddRelativeForce(force, ForceMode2D.Impulse);
    }

    public void LittleSpeedUp()
    {
        rb2d.AddRelativeForce(force * littleSpeedUpRate, ForceMode2D.Impulse);
    }
}
