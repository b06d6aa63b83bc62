using System;
using UnityEngine;

/// <summary>
/// Keeps roadPoolSize road pieces, 37.2 apart along x. Each piece that falls far enough behind the
/// taxi is replaced by a new one ahead of the front piece.
/// </summary>
public class RoadPool : MonoBehaviour
{
	public static RoadPool singleton;

	public int roadPoolSize;
	public GameObject[] roadPrefabs;
	/// <summary>
	/// Both arrays are indexed by prefab index, so each needs an entry for every element of
	/// roadPrefabs.
	/// </summary>
	public int[] beginHigh;
	public int[] endHigh;

	private GameObject[] roads;
	private CarController taxi;

	private Vector2 roadPoolPosition = new Vector2(0, 0);
	private string generatedRoadIndexesToGen = string.Empty;

	// ==1== generate road indexes and add to the game
	// ==2== use predefined road indexes
	// ==0== add road into the game one by one without validation
	private int runMode = 1;

	// Predefined roads
	private string generatedRoadIndexes = "0111210012101112011059A2292259A928128051150208300919118252028087350018705311196930212051879229565156220588602218599A180202050102518205719811252021555329983997832119585576128993528019A82520055861202282";

	private int roadIndexFlag = 0;
	private int[] roadIndexes;

	// Start is called before the first frame update
	void Start()
	{
		if (singleton == null)
		{
			singleton = this;
		}

		taxi = CarController.singleton;
		
		roads = new GameObject[roadPoolSize];

		// From predefined roads
		if(runMode == 2)
		{
			roadIndexes = new int[generatedRoadIndexes.Length];
			for(int j = 0; j < generatedRoadIndexes.Length; j++)
			{
				// Each character is read as one hex digit, so a piece index is 0 to 15. Any other
				// character makes Convert throw.
				roadIndexes[j] = Convert.ToInt32(generatedRoadIndexes.Substring(j, 1), 16);
			}

			for (int i = 0; i < roadPoolSize; i++)
			{
				int roadIndexTemp = roadIndexes[roadIndexFlag];
				Vector2 roadPositionI = new Vector2(roadPoolPosition.x + 37.2f * i, roadPoolPosition.y);
				roads[i] = Instantiate(roadPrefabs[roadIndexTemp], roadPositionI, Quaternion.identity);

				// Leaves roadIndexFlag at roadPoolSize, so Update continues with the entry after
				// the pieces already placed.
				roadIndexFlag = i + 1;
			}
		}

		// Run mode 0
		if (runMode == 0)
		{
			for (int i = 0; i < roadPoolSize; i++)
			{
				// Start with the first 3 roads only
				int roadIndexTemp = UnityEngine.Random.Range(0, Mathf.Min(3, roadPrefabs.Length));
				if (i == 0)
				{
					roadIndexTemp = 0;
				}

				Vector2 roadPositionI = new Vector2(roadPoolPosition.x + 37.2f * i, roadPoolPosition.y);
				roads[i] = Instantiate(roadPrefabs[roadIndexTemp], roadPositionI, Quaternion.identity);
			}
		}

		// Run mode 1 : Generated road pool
		if (runMode == 1)
		{
			for (int i = 0; i < roadPoolSize; i++)
			{
				// Start with the first 3 roads only
				int roadIndexTemp = UnityEngine.Random.Range(0, Mathf.Min(3, roadPrefabs.Length));
				if (i == 0)
				{
					roadIndexTemp = 0;
				}

				Vector2 roadPositionI = new Vector2(roadPoolPosition.x + 37.2f * i, roadPoolPosition.y);
				roads[i] = Instantiate(roadPrefabs[roadIndexTemp], roadPositionI, Quaternion.identity);

				// Stored as one hex digit per piece, the format mode 2 reads. With more than 16
				// prefabs an index would take two characters and shift the rest.
				generatedRoadIndexesToGen += roadIndexTemp.ToString("X");

				if(i == roadPoolSize - 1)
				{
					// The pool's own pieces count toward the 200, so 200 - roadPoolSize more are
					// generated.
					generateRoadIndexes(roadIndexTemp, 200);
				}
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		for (int i = 0; i < roadPoolSize; i++)
		{
			float xI = roads[i].transform.position.x;

			// Once the road indexes are used up, passed pieces stay where they are.
			if (xI < taxi.transform.position.x - 37.2f * (roadPoolSize - 1) && (runMode == 0 || roadIndexFlag < roadIndexes.Length))
			{
				Destroy(roads[i]);
				float roadIndexIPingPong = Mathf.PingPong((float)(i - 1), (float)roadPoolSize);
				if (runMode == 0)
				{
					int roadIndexINext = calculateNextRoadIndex(Mathf.RoundToInt(roadIndexIPingPong));
					// Moving roadPoolSize widths ahead puts the new piece right after the current
					// front piece. With 5 pieces, one at 0 moves to 186.
					Vector2 roadPositionI = new Vector2(xI + 37.2f * roadPoolSize, roadPoolPosition.y);
					roads[i] = Instantiate(roadPrefabs[roadIndexINext], roadPositionI, Quaternion.identity);
				}

				if ((runMode == 1 || runMode == 2) && roadIndexFlag < roadIndexes.Length)
				{
					int roadIndexTemp = roadIndexes[roadIndexFlag];
					roadIndexFlag += 1;
					Vector2 roadPositionI = new Vector2(xI + 37.2f * roadPoolSize, roadPoolPosition.y);
					roads[i] = Instantiate(roadPrefabs[roadIndexTemp], roadPositionI, Quaternion.identity);
				}
			}
		}
	}

	private void generateRoadIndexes(int currentIndex, int length)
	{
		int currentRoadIndexTemp = currentIndex;
		// Each new index depends on the previous one, starting from the last piece placed in
		// Start.
		while (generatedRoadIndexesToGen.Length < length)
		{
			int roadIndexNext = calculateNextRoadIndex(currentRoadIndexTemp);
			generatedRoadIndexesToGen += (roadIndexNext.ToString("X"));

			currentRoadIndexTemp = roadIndexNext;
		}

		// The generated indexes are added to the game as mode 2 adds the predefined ones, going on
		// after the pieces already placed.
		if (generatedRoadIndexesToGen.Length == length)
		{
			roadIndexes = new int[length];
			for (int j = 0; j < length; j++)
			{
				roadIndexes[j] = Convert.ToInt32(generatedRoadIndexesToGen.Substring(j, 1), 16);
			}
			// Starts at roadPoolSize because the first entries are the pieces Start already
			// placed.
			roadIndexFlag = roadPoolSize;
		}
	}

	private int calculateNextRoadIndex(int currentRoadIndex)
	{
		int currentEndHigh = endHigh[currentRoadIndex];

		// Draws at random until the next piece does not start higher than the current one ends, or
		// until both are 1 or 2. The loop returns only if some prefab qualifies.
		int nextRoadIndex = UnityEngine.Random.Range(0, (roadPrefabs.Length));
		int nextBeginHigh = beginHigh[nextRoadIndex];

		// A higher next road is only accepted when both roads are slope roads
		while (nextBeginHigh > currentEndHigh && !((currentRoadIndex == 1 || currentRoadIndex == 2) && (nextRoadIndex == 1 || nextRoadIndex == 2)))
		{
			nextRoadIndex = UnityEngine.Random.Range(0, (roadPrefabs.Length));
			nextBeginHigh = beginHigh[nextRoadIndex];
		}

		return nextRoadIndex;
	}
}
