/*
 * Keeps a fixed set of police cars chasing the taxi along the x axis, and respawns them behind it
 * when they fall too far back or go missing. Start creates them from the prefab. Each physics
 * step, FixedUpdate steers every car toward the taxi and tells the taxi whether any car is within
 * arrestDistance. DisableChasing halts the cars and turns that loop off.
 */
using UnityEngine;

public class PolicePool : MonoBehaviour
{
	public static PolicePool singleton;

	public int policePoolSize = 5;
	public float spawnRate = 100;
	public GameObject policePrefabs;
	public float arrestDistance = 5;
	public float tooFarDistance = 50;
	public float newPoliceDistance = 15;

	private GameObject[] polices;
	private Vector2 policePoolPosition = new Vector2(-55, 10);
	private bool isDisabled = false;
	private CarController taxi;

	// Start is called before the first frame update
	void Start()
	{
		if (singleton == null)
		{
			singleton = this;
		}

		// Reads the taxi once, so CarController.singleton must already be set when Start runs;
		// otherwise every FixedUpdate fails on the null taxi.
		taxi = CarController.singleton;

		polices = new GameObject[policePoolSize];
		for (int i = 0; i < policePoolSize; i++)
		{
			Vector2 positionI = new Vector2(policePoolPosition.x + 7 * i, policePoolPosition.y);
			polices[i] = Instantiate(policePrefabs, positionI, Quaternion.identity);
		}
	}

	void FixedUpdate()
	{
		if (!isDisabled)
		{
			// Only slots below this count may be relocated. With the taxi at x 340 and spawnRate
			// 100 it is 3, so slots 0 to 2 qualify; a negative taxi x gives a negative count and
			// no slot qualifies.
			int numberTouch = Mathf.Min(policePoolSize, Mathf.RoundToInt(taxi.transform.position.x / spawnRate));
			bool arrested = false;
			for (int i = 0; i < policePoolSize; i++)
			{
				if (polices[i] != null)
				{
					Rigidbody2D policeRb2d = polices[i].GetComponent<Rigidbody2D>();
					PoliceController policeController = polices[i].GetComponent<PoliceController>();

					if (policeRb2d.transform.position.x < taxi.transform.position.x)
					{
						policeController.SetCarDirection(1);
					}
					else
					{
						policeController.SetCarDirection(-1);
					}

					float distanceI = Mathf.Abs(policeRb2d.transform.position.x - taxi.transform.position.x);
					
					if (i < numberTouch && distanceI > tooFarDistance)
					{
						// Re-locate
						Destroy(polices[i]);
						// Respawns behind the taxi, 15 more units back per slot. With the taxi at
						// x 340 and newPoliceDistance 15, slot 2 lands at 340 - 15 - 30 = 295.
						Vector2 positionI = new Vector2(taxi.transform.position.x - newPoliceDistance - 15 * i, policePoolPosition.y);
						polices[i] = Instantiate(policePrefabs, positionI, Quaternion.identity);
					}

					if (distanceI < arrestDistance)
					{
						policeController.SetCarDirection(0);

						arrested = true;
						// Stops scanning at the first car in range, so later slots are neither
						// steered nor relocated in this step.
						break;
					}
				}
				else
				{
					// Re-locate
					Vector2 positionI = new Vector2(taxi.transform.position.x - newPoliceDistance - 15 * i, policePoolPosition.y);
					// Refills a null slot behind the taxi. In Unity, a slot whose object was
					// destroyed elsewhere also compares equal to null.
					polices[i] = Instantiate(policePrefabs, positionI, Quaternion.identity);
				}
				
			}

			if (arrested)
			{
				// Begin or cancel is sent every physics step, so the taxi learns the arrest has
				// ended as soon as no car is in range.
				taxi.ArrestingBegin();
			}
			else
			{
				taxi.ArrestingCancel();
			}
		}
	}

	public void ClearAllPolice()
	{
		for (int i = 0; i < policePoolSize; i++)
		{
			if (polices[i] != null)
			{
				// Re-locate
				Destroy(polices[i]);
				Vector2 positionI = new Vector2(taxi.transform.position.x - newPoliceDistance - 15 * i, policePoolPosition.y);
				polices[i] = Instantiate(policePrefabs, positionI, Quaternion.identity);
			}
		}
	}

	public void PauseSiren()
	{
		for (int i = 0; i < policePoolSize; i++)
		{
			if (polices[i] != null)
			{
				PoliceController policeController = polices[i].GetComponent<PoliceController>();
				policeController.PauseSiren();
			}
		}
	}

	public void ResumeSiren()
	{
		for (int i = 0; i < policePoolSize; i++)
		{
			if (polices[i] != null)
			{
				PoliceController policeController = polices[i].GetComponent<PoliceController>();
				policeController.PlaySiren();
			}
		}
	}

	public void DisableChasing()
	{
		for (int i = 0; i < policePoolSize; i++)
		{
			if (polices[i] != null)
			{
				PoliceController policeController = polices[i].GetComponent<PoliceController>();
				policeController.SetCarDirection(0);
				policeController.StopMoving();
				policeController.PauseSiren();
			}	
		}

		isDisabled = true;
	}
}
