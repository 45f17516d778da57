/*
 * Builds a table of twelve unit slots and their world positions when it wakes.
 */
using UnityEngine;

public class csGrid : MonoBehaviour
{
	const int gridWidth = 2;
	const int gridHeight = 6;
	[SerializeField]csUnit[] gridUnits;
	[SerializeField]Vector3[] gridVecs;

	public csUnit[] GridUnits
	{
		get { return gridUnits; }
	}
	public Vector3[] GridVecs
	{
		get { return gridVecs; }
	}
	
	private static csGrid inst;
	public static csGrid Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csGrid>();
			}
			return inst;
		}
	}

	void Awake()
	{
		gridUnits = new csUnit[gridWidth*gridHeight];
		gridVecs = new Vector3[gridUnits.Length];

		// Starting at x 3, each column gets y 8 and 9.25 before y passes 10 and wraps, so the 12
		// positions form six columns of two, at x 3 to 8.
		float x = gridWidth * 1.5f;
		float y = 8;
		for (int i = 0; i < gridVecs.Length; ++i)
		{
			gridVecs[i] = new Vector3(x, y, -0.1f);
			y += 1.25f;
			if (y > 10)
			{
				y = 8;
				++x;
			}
		}
	}

	public int GetTotalGrid()
	{
		return gridWidth * gridHeight;
	}
}
