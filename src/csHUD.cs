/*
 * Floating text: each time it is enabled it waits until the end of the frame, rises two units with
 * the chosen ease, then detaches from its parent and disables itself. SetColor and SetLabel are
 * private and are reached through SendMessage from csHUDManager.
 */
using UnityEngine;
using System.Collections;

public class csHUD : MonoBehaviour
{
	tk2dTextMesh fnt;
	Transform tf;

	[SerializeField] LeanTweenType easeType = LeanTweenType.easeSpring;

	void Awake()
	{
		tf = transform;
		fnt = GetComponent<tk2dTextMesh>();
	}
	void SetColor(Color c)
	{
		fnt.color = c;
	}

	void SetLabel(string str)
	{
		fnt.text = str;
	}

	void OnEnable()
	{
		StartCoroutine("Pop");
	}

	IEnumerator Pop()
	{
		yield return new WaitForEndOfFrame();
		LeanTween.moveLocalY(gameObject, 2, 0.5f).setEase(easeType).setOnComplete(OnEnd);
	}

	void OnEnd()
	{
		// Unparents before disabling, so the pooled object no longer follows the transform it
		// appeared on.
		tf.parent = null;
		gameObject.SetActive(false);
	}
}
