/*
 * Resets this object's rotation to zero once, on the first frame chara's x position passes its
 * own; after that Update does nothing.
 */
using UnityEngine;

public class csEnding : MonoBehaviour
{
	public Transform chara;
	Transform meTf;
	bool look = false;
	void Start()
	{
		meTf = transform;
	}
	void Update()
	{
		if (look)
		{
			return;
		}
		if (chara.position.x > meTf.position.x)
		{
			look = true;
			meTf.localEulerAngles = Vector3.zero;
		}
	}
}
