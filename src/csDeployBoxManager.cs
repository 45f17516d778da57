/*
 * Drives the lobby's deployment screen. Hero cards are pooled once at startup, and a coroutine
 * fills them from saved data. The player then picks a card and taps a slot to place that hero in
 * csData.Inst.Locs. Select and SelectLoc share the pending pick through essentialID, classID,
 * casheHighlight, casheSpr and isSelected, so a card click must come before the slot click that
 * uses it. SaveDeploy writes Locs back as LOCATION keys, and StartBtn needs at least four filled
 * slots before Engage saves and picks the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csDeployBoxManager : MonoBehaviour
{
	#region 필드 변수
	/// <summary>
	/// Prefix joined with a class number to form a slot icon's sprite name, e.g. class 3 gives
	/// "ch_3".
	/// </summary>
	const string clsStr = "ch_";
	const string emptyStr = "empty";
	int essentialID;
	int classID;
	bool isSelected;
	/// <summary>
	/// Shown while a hero is picked and waiting for a slot, and hidden again once the hero is
	/// placed.
	/// </summary>
	[SerializeField] GameObject highlightBox;
	public UISprite casheSpr;
	public UISprite[] iconSprs;
	GameObject casheHighlight;
	[SerializeField] Transform charaInDplBx;
	/// <summary>
	/// One pooled card per possible hero, filled in SettingInAdvance; ArrangeCharaInDplBox indexes
	/// it by display order, not by hero ID.
	/// </summary>
	List<csDeployTemplate> dplTemplates = new List<csDeployTemplate>();
	#endregion

	#region 프로퍼티
	public GameObject HighlightBox
	{
		get { return highlightBox; }
	}

	private static csDeployBoxManager inst;
	/// <summary>
	/// Finds the scene's instance the first time it is read and caches it; it returns null if the
	/// scene has none.
	/// </summary>
	public static csDeployBoxManager Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csDeployBoxManager>();
			}
			return inst;
		}
	}
	#endregion

	void Start()
	{
		SettingInAdvance();
	}


	#region 배치 이벤트 메소드
	//처음 시작시 예비 이니셜
	void SettingInAdvance()
	{
		// Creates MaxChar cards up front, so ArrangeCharaInDplBox can index them without growing
		// the list.
		for (int i = 1; i <= csData.Inst.MaxChar; ++i)
		{
			Transform tf = csObjectPool.Inst.GetObj(0);
			tf.parent = charaInDplBx;
			tf.localScale = Vector3.one;

			csDeployTemplate dt = tf.GetComponent<csDeployTemplate>();
			dplTemplates.Add(dt);

			UIButton btn = tf.GetComponent<UIButton>();
			// Binds each button to Select by name, with the card itself as the single argument, so
			// one handler serves every card.
			EventDelegate e = new EventDelegate(this, "Select");
			EventDelegate.Parameter p = new EventDelegate.Parameter();
			p.obj = dt;
			p.expectedType = typeof(csDeployTemplate);
			e.parameters[0] = p;
			EventDelegate.Add(btn.onClick, e);
		}
		// Every card starts hidden; ArrangeCharaInDplBox later shows only the cards of owned
		// heroes.
		for (int i = 0; i < dplTemplates.Count; ++i)
		{
			dplTemplates[i].gameObject.SetActive(false);
		}
	}
	//캐릭터 선택시
	public void Select(csDeployTemplate csdt)
	{
		csLobbyManager.Inst.ClickSound();
		if (csdt.highlightGo.activeSelf) //하이라이트 보임? 보이면 선택해제
		{
			csdt.highlightGo.SetActive(false);
			// Clearing scans every slot, so any slot holding this hero ID is emptied and its icon
			// reset.
			for (int i = 0; i < csData.Inst.Locs.Length; ++i)
			{
				if (csData.Inst.Locs[i] == csdt.GetID())
				{
					csData.Inst.Locs[i] = 0;
					iconSprs[i].spriteName = emptyStr;
				}
			}
		}
		else //하이라이트 안보임? 보이게
		{
			// Remembers the picked card so the next SelectLoc call can place it; nothing is
			// written to Locs yet.
			essentialID = csdt.GetID();
			classID = csdt.GetClass();
			casheHighlight = csdt.highlightGo;
			casheSpr = csdt.highlightSpr;
			isSelected = true;
			highlightBox.SetActive(true);
		}
	}
	//배치칸 선택시
	public void SelectLoc(GameObject go)
	{
		// Slot objects are named with one leading character followed by the index, so a name
		// ending in "3" gives slot 3; any other shape makes int.Parse throw.
		int goNum = int.Parse(go.name.Substring(1));
		// With no pending pick, tapping a slot empties it and removes the highlight from the card
		// whose ID was stored there.
		if (!isSelected)
		{
			iconSprs[goNum].spriteName = emptyStr;
			for (int i = 0; i < dplTemplates.Count; ++i)
			{
				if (dplTemplates[i].GetID() == csData.Inst.Locs[goNum])
				{
					dplTemplates[i].highlightGo.SetActive(false);
				}
			}
			csData.Inst.Locs[goNum] = 0;
			csLobbyManager.Inst.ClickSound();
		}
		else
		{
			// An occupied slot ignores the placement without a sound, and the pick stays pending.
			if (csData.Inst.Locs[goNum] != 0)
			{
				return;
			}
			// A hero may occupy only one slot.
			for (int i = 0; i < csData.Inst.Locs.Length; ++i)
			{
				if (csData.Inst.Locs[i] == essentialID)
				{
					csLobbyManager.Inst.UnavailableSound();
					return;
				}
			}

			// The placement commits here: the pending pick is used up, the card is highlighted and
			// the slot icon shows the class.
			isSelected = false;
			csData.Inst.Locs[goNum] = essentialID;
			casheHighlight.SetActive(true);
			// Slots 2 to 5 tint the card's highlight with a colour of their own; slots 0 and 1
			// keep whatever colour the sprite already has.
			switch (goNum)
			{
				case 2: casheSpr.color = new Color(0.78f, 0.19f, 0.19f); break;
				case 3: casheSpr.color = new Color(0.78f, 0.78f, 0.19f); break;
				case 4: casheSpr.color = new Color(0.19f, 0.19f, 0.78f); break;
				case 5: casheSpr.color = new Color(0.19f, 0.78f, 0.19f); break;
			}
			iconSprs[goNum].spriteName = clsStr + classID;
			highlightBox.SetActive(false);
			csLobbyManager.Inst.EventSound();
		}
	}
	//초기 상태 불러오기
	public IEnumerator ArrangeCharaInDplBox()
	{
		#region 캐릭터 불러오기
		// Loads saved slots from the LOCATION keys into Locs; an empty saved slot only resets its
		// icon and leaves its Locs entry untouched.
		for (int i = 0; i < csData.Inst.Locs.Length; ++i)
		{
			int id = csData.Inst.GetInt(csWords.LOCATION + i);
			if (id > 0)
			{
				int cls = csData.Inst.GetInt(csWords.CLASS + id);
				iconSprs[i].spriteName = clsStr + cls;
				csData.Inst.Locs[i] = id;
			}
			else
			{
				iconSprs[i].spriteName = emptyStr;
			}
		}
		#endregion

		// Waits until the end of the frame before reading the panel's clip region and placing the
		// cards.
		yield return new WaitForEndOfFrame();

		#region 초기 배치
		int num = 0;
		int y = 0;
		UIPanel panelSc = charaInDplBx.GetComponentInParent<UIPanel>();
		// Wider panels (clip width above 400) fit five cards per row starting further left, and
		// narrower ones fit four.
		int constX = panelSc.baseClipRegion.z > 400 ? -148 : -111;
		int limit = panelSc.baseClipRegion.z > 400 ? 5 : 4;
		int x = constX;
		// Hero IDs run from 1 to MaxChar, while num counts only heroes with a nonzero TRUE_ID, so
		// the cards pack without gaps.
		for (int i = 1; i <= csData.Inst.MaxChar; ++i)
		{
			int trID = csData.Inst.GetInt(csWords.TRUE_ID + i);
			if (trID == 0)
			{
				// Hides the next unused card without advancing num, so a later owned hero can
				// still claim and reactivate it.
				dplTemplates[num].gameObject.SetActive(false);
			}
			else
			{
				int lv = csData.Inst.GetInt(csWords.LEVEL + i);
				int cls = csData.Inst.GetInt(csWords.CLASS + i);
				dplTemplates[num].TmpltTf.localPosition = new Vector2(x, y);
				dplTemplates[num].SetID(i);
				dplTemplates[num].SetLevel(lv);
				dplTemplates[num].SetClass(cls);
				dplTemplates[num].SetStar(csData.Inst.GetStar(cls));
				// Highlights the card again for each slot that already holds this hero, using the
				// same slot colours as SelectLoc.
				for (int j = 0; j < csData.Inst.Locs.Length; ++j)
				{
					if (csData.Inst.Locs[j] == i)
					{
						dplTemplates[num].highlightGo.SetActive(true);
						switch (j)
						{
							case 2: dplTemplates[num].highlightSpr.color = new Color(0.78f, 0.19f, 0.19f); break;
							case 3: dplTemplates[num].highlightSpr.color = new Color(0.78f, 0.78f, 0.19f); break;
							case 4: dplTemplates[num].highlightSpr.color = new Color(0.19f, 0.19f, 0.78f); break;
							case 5: dplTemplates[num].highlightSpr.color = new Color(0.19f, 0.78f, 0.19f); break;
						}
					}
				}
				dplTemplates[num].gameObject.SetActive(true);
				++num;
				// Cards step 74 units to the right; with limit 4, num reaches 4 after the fourth
				// card, so the row drops 74 units and x returns to constX.
				x += 74;
				if (num % limit == 0)
				{
					y -= 74;
					x = constX;
				}
			}
		}
		#endregion
	}
	//진을 DB에 저장
	public void SaveDeploy()
	{
		// Occupied slots are written and empty ones have their key deleted, so entries from an
		// earlier deployment don't survive.
		for (int i = 0; i < csData.Inst.Locs.Length; ++i)
		{
			if (csData.Inst.Locs[i] > 0)
			{
				csData.Inst.Set(csWords.LOCATION + i, csData.Inst.Locs[i]);
			}
			else
			{
				csData.Inst.Delete(csWords.LOCATION + i);
			}
		}
	}



	/// <summary>
	/// Saves a frame later, then picks a scene. Special mode goes to the special event scene only
	/// when Special is not 8 and SPECIAL_EVENT equals Special - 1, and otherwise to the loader.
	/// Normal mode at stage 0 plays the chapter event when EVENT equals Chapter, and otherwise
	/// loads battle.
	/// </summary>
	IEnumerator Engage()
	{
		yield return new WaitForEndOfFrame();
		SaveDeploy();
		if (csData.Inst.Special > 0)
		{
			if (csData.Inst.Special == 8)
			{
				csData.Inst.sceneName = "special";
				Application.LoadLevel("load");
			}
			else if (csData.Inst.GetInt(csWords.SPECIAL_EVENT) == csData.Inst.Special - 1)
			{
				Application.LoadLevel("specialevent");
			}
			else
			{
				csData.Inst.sceneName = "special";
				Application.LoadLevel("load");
			}
		}
		else if (csData.Inst.Stage == 0)
		{
			if (csData.Inst.GetInt(csWords.EVENT) == csData.Inst.Chapter)
			{
				Application.LoadLevel("event");
			}
			else
			{
				csData.Inst.sceneName = "battle";
				Application.LoadLevel("load");
			}
		}
		else
		{
			csData.Inst.sceneName = "battle";
			Application.LoadLevel("load");
		}
	}
	//출발
	public void StartBtn()
	{
		System.GC.Collect();
		int num = 0;
		// Counts the occupied slots; fewer than four blocks departure with an info message and a
		// sound.
		for (int i = 0; i < csData.Inst.Locs.Length; ++i)
		{
			if (csData.Inst.Locs[i] > 0)
			{
				++num;
			}
		}
		if (num < 4)
		{
			csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_DEPLOY);
			csLobbyManager.Inst.UnavailableSound();
		}
		else
		{
			// Started by name so the coroutine runs on this component; Engage saves the deployment
			// itself before loading.
			StartCoroutine("Engage");
		}
	}
	public void KingsLoad()
	{
		System.GC.Collect();
		// Sets Special to 9 and goes straight to the loader, without saving or checking the
		// deployment.
		csData.Inst.Special = 9;
		csData.Inst.sceneName = "special";
		Application.LoadLevel("load");
	}
	#endregion
}
