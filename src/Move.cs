using UnityEngine;

public class Move : MonoBehaviour
{

    public float moveX = 0.0f;
    public float moveY = 0.0f;
    public float duringTime = 0.0f;
    public bool startAwake = true;

    // Start is called before the first frame update
    void Start()
    {
        if (startAwake)
        {
            // Moves by (moveX, moveY) over duringTime seconds and back, looping forever.
            iTween.MoveBy(gameObject, iTween.Hash("x", moveX, "y", moveY, "time", duringTime, "easeType", "linear", "loopType", "pingPong", "delay", .1));
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Platforms that do not start on their own begin moving at the first collision and then
        // move as one that did; later collisions start nothing.
        if (!startAwake) {
            startAwake = true;
            iTween.MoveBy(gameObject, iTween.Hash("x", moveX, "y", moveY, "time", duringTime, "easeType", "linear", "loopType", "pingPong", "delay", .1));
        }
    }
}
