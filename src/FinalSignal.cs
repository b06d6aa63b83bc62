using UnityEngine;

public class FinalSignal : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Counts only when the entering collider sits on the same object as CarController; colliders
    /// on other objects don't trigger the win.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other) {
        if (other.GetComponent<CarController>() != null){
            GameControl.singleton.GameWin();
        }
    }
}
