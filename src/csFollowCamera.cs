/*
 * Eases this object toward the target each frame, keeping a fixed offset from it.
 */
using UnityEngine;

public class csFollowCamera : MonoBehaviour
{
	public Transform target;
	Transform camTf;
	public float dampTime = 1f;

	Vector3 velocity = Vector3.zero;
	/// <summary>
	/// The target's position plus this offset is where the camera comes to rest, 10 units back on
	/// z.
	/// </summary>
	readonly Vector3 offset = new Vector3(1f, -3f, -10f);

	void Awake()
	{
		camTf = transform;
	}
	void Update()
	{
		// With no target assigned, the camera stays where it is.
		if (target)
		{
			Vector3 destination = target.position + offset;
			camTf.position = Vector3.SmoothDamp(camTf.position, destination, ref velocity, dampTime);
		}
	}
}
