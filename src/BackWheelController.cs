using UnityEngine;

public class BackWheelController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Only an impact with a relative speed of 6 or more counts as landing on the back wheel.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.relativeVelocity.magnitude >= 6){
            GameControl.singleton.LandOnBackWheel();
        }
    }
}
