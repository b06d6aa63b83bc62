using UnityEngine;

public class FrontWheelController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter2D(Collision2D collision) {
        // Only an impact with a relative speed of 6 or more counts as landing on the front wheel.
        if (collision.relativeVelocity.magnitude >= 6){
            GameControl.singleton.LandOnFrontWheel();
        }
    }
}
