/*
 * Each enable tweens the coin to the shared destination over one second.
 */
using UnityEngine;

public class csCoin : MonoBehaviour {
	GameObject go;
	public tk2dSpriteAnimator anim;
	void Awake () {
		go = this.gameObject;
	}

	void OnEnable () {
		LeanTween.moveLocal(go, csCoinDestination.desti, 1f).setOnComplete(End);
	}

	void End () {
		// Deactivating means the next enable restarts the tween.
		this.gameObject.SetActive(false);
	}

	void SetAnim(string str) {
		anim.Play (str);
	}
}
