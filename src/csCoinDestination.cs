/*
 * At Start, maps this object's UI-camera position into main-camera world space and stores it as
 * the shared coin target.
 */
using UnityEngine;

public class csCoinDestination : MonoBehaviour {
	public static Vector3 desti;
	void Start () {
		Transform tr = this.transform;
		Vector3 vec = Vector3.zero;
		vec = UICamera.mainCamera.WorldToViewportPoint(tr.position);
		vec = Camera.main.ViewportToWorldPoint(vec);
		vec.z = 0;
		desti = vec;
	}
}
