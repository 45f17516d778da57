/*
 * Only holds two shared static values: an update code and a check flag.
 */
using UnityEngine;

public class csApp42 : MonoBehaviour {

	public static int updateCode = -1;
	public static bool isCheckComplete = true;
}
