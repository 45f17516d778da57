/*
 * Plays a scripted chapter cutscene, then records it and sends the game to battle. Awake picks the
 * player animation from the first occupied saved slot and the two enemy animations from the
 * chapter, and adds a background map scene. Start then chains tweens through End1 to End4 using
 * completion callbacks and one Invoke, so each stage begins only after the previous one ends. End4
 * stores Chapter + 1 under EVENT, so Engage, which plays this scene only while EVENT equals
 * Chapter, won't replay it for this chapter.
 */
using UnityEngine;

public class csEvent : MonoBehaviour
{
	[SerializeField] tk2dSpriteAnimator playerAni;
	[SerializeField] tk2dSpriteAnimator queenAni;
	[SerializeField] tk2dSpriteAnimator enemy1Ani;
	[SerializeField] tk2dSpriteAnimator enemy2Ani;
	[SerializeField] tk2dSprite playerEmo;
	[SerializeField] tk2dSprite queenEmo;
	[SerializeField] Transform playerTf;
	[SerializeField] Transform queenTf;
	[SerializeField] Transform e1Tf;
	[SerializeField] Transform e2Tf;

	void Awake()
	{
		for (int i = 0; i < csData.Inst.Locs.Length; ++i)
		{
			// Only the first occupied slot's class drives the player animation; the break stops
			// there.
			int id = csData.Inst.GetInt(csWords.LOCATION + i);
			if (id > 0)
			{
				int cls = csData.Inst.GetInt(csWords.CLASS + id);
				playerAni.Play(cls + csWords.ani);
				break;
			}
		}
		// Enemy clip names come from the chapter, e.g. chapter 2 gives 1023 and 1029 before the
		// ani suffix is appended.
		enemy1Ani.Play(1000 + csData.Inst.Chapter*10 + 3 + csWords.ani);
		enemy2Ani.Play(1000 + csData.Inst.Chapter*10 + 9 + csWords.ani);
		// The map rotation widens with progress: chapters below 18 cycle through three maps, those
		// below 27 through four, and later ones through five; chapter 20 loads map0.
		if (csData.Inst.Chapter < 18)
		{
			Application.LoadLevelAdditive("map" + csData.Inst.Chapter % 3);
		}
		else if (csData.Inst.Chapter < 27)
		{
			Application.LoadLevelAdditive("map" + csData.Inst.Chapter % 4);
		}
		else
		{
			Application.LoadLevelAdditive("map" + csData.Inst.Chapter % 5);
		}
	}
	void Start()
	{
		// The enemies start off to the right at x 12 while the player and the queen walk toward
		// the centre.
		playerTf.localPosition = new Vector3(-6, 2, 0);
		queenTf.localPosition = new Vector3(6, 2, 0);
		e1Tf.localPosition = new Vector3(12, 2, 0);
		e2Tf.localPosition = new Vector3(12, 2, 0);
		LeanTween.moveLocalX(playerTf.gameObject, -1f, 1.5f);
		LeanTween.moveLocalX(queenTf.gameObject, 1f, 1.5f).setOnComplete(End1);
	}
	void End1()
	{
		playerEmo.gameObject.SetActive(true);
		queenEmo.gameObject.SetActive(true);
		playerEmo.SetSprite("icon_blush");
		queenEmo.SetSprite("icon_blush");
		Invoke("EnemyMove", 1f);
	}
	void EnemyMove()
	{
		LeanTween.moveLocalX(e1Tf.gameObject, 0f, 3f);
		// Only the second enemy's tween carries the callback; both tweens last the same 3 seconds.
		LeanTween.moveLocalX(e2Tf.gameObject, 2f, 3f).setOnComplete(End2);
	}
	void End2()
	{
		playerEmo.SetSprite("icon_important");
		queenEmo.SetSprite("icon_important");
		LeanTween.rotateY(queenTf.gameObject, 0, 0.5f);
		LeanTween.rotateY(e1Tf.gameObject, 0, 0.5f);
		LeanTween.rotateY(e2Tf.gameObject, 0, 0.5f).setOnComplete(End3);
	}
	void End3()
	{
		playerEmo.SetSprite("icon_angry");

		LeanTween.moveLocalX(queenTf.gameObject, 8, 1.5f);
		LeanTween.moveLocalX(e1Tf.gameObject, 8, 1.5f);
		LeanTween.moveLocalX(e2Tf.gameObject, 8, 1.5f).setOnComplete(End4);
	}
	void End4()
	{
		csData.Inst.Set(csWords.EVENT, csData.Inst.Chapter + 1);
		csData.Inst.sceneName = "battle";
		Application.LoadLevel("load");
	}
}
