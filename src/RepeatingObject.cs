using UnityEngine;

public class RepeatingObject : MonoBehaviour
{
	public Camera cam;
	// Width of the screen
	public float screenWidth = 36.4f;

	private Rigidbody2D rb2d;

	// Start is called before the first frame update
	void Start()
	{
		if (cam == null)
		{
			cam = Camera.main;
		}

		rb2d = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate()
	{
		Vector3 camPosition = CarController.singleton.transform.position;
		Vector3 objPosition = rb2d.transform.position;
		// Measured against the car, not cam. cam is looked up in Start but never read here.
		float camv = camPosition.x - objPosition.x;

		// If the car has moved off the width of the object, snap back to the right.
		if (camv > screenWidth)
		{
			// Jumps two widths ahead. With width 36.4, an object at x = 0 moves to 72.8 once the
			// car passes x = 36.4.
			rb2d.transform.position = new Vector3(objPosition.x + screenWidth * 2, objPosition.y, objPosition.z);
		}
	}
}
