/*
 * Shows floating text above a given transform, using a pooled object after a frame.
 */
using UnityEngine;
using System.Collections;

public class csHUDManager : MonoBehaviour
{
	private static csHUDManager inst;
	public static csHUDManager Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csHUDManager>();
			}
			return inst;
		}
	}

	/// <summary>
	/// Takes pool entry 1 at the end of the frame, parents it one unit above pnt, and sets its
	/// colour and text by message. Activating it first starts csHUD's Pop, which waits until the
	/// end of a frame itself, so the colour and label are already set before it moves.
	/// </summary>
	public IEnumerator HUDUpdate(Transform pnt, Color color, string str)
	{
		yield return new WaitForEndOfFrame();

		Transform tf = csObjectPool.Inst.GetObj(1);
		tf.gameObject.SetActive(true);
		tf.parent = pnt;
		tf.localScale = Vector3.one;
		tf.localPosition = Vector3.up;
		tf.SendMessage("SetColor", color, SendMessageOptions.DontRequireReceiver);
		tf.SendMessage("SetLabel", str, SendMessageOptions.DontRequireReceiver);
	}
}
