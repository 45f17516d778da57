/*
 * Represents one hero card in the deployment box: it keeps the hero's ID and class, shows the
 * level and class icon, and lights zero to five stars. csDeployBoxManager reads the ID and class
 * back when the card is clicked.
 */
using UnityEngine;

public class csDeployTemplate : MonoBehaviour
{
	public UISprite iconSpr;
	public UISprite highlightSpr;
	public GameObject highlightGo;
	[SerializeField] UILabel lvLbl;
	[SerializeField] GameObject[] starGos;

	int essentialID;
	int classID;

	/// <summary>
	/// Cached in Awake, so TmpltTf is null if it is read before this component has woken.
	/// </summary>
	Transform tmpltTf;
	public Transform TmpltTf
	{
		get { return tmpltTf; }
	}

	void Awake()
	{
		tmpltTf = transform;
	}

	public void SetID(int i)
	{
		essentialID = i;
	}

	public int GetID()
	{
		return essentialID;
	}

	public void SetLevel(int lvl)
	{
		lvLbl.text = csWords.lvStr + lvl;
	}

	public void SetClass(int cls)
	{
		iconSpr.spriteName = csWords.clsStr + cls;
		classID = cls;
	}

	public int GetClass()
	{
		return classID;
	}
	public void SetStar(int star)
	{
		// A negative star count falls back to the saved CHARA_STAR value for this card's ID, so
		// SetID must be called first.
		if (star < 0)
		{
			star = csData.Inst.GetInt(csWords.CHARA_STAR + essentialID);
		}
		// Values outside 0 to 5 leave the stars as they were.
		switch (star)
		{
			case 0: StarActivator(false,	false,	false,	false,	false	); break;
			case 1: StarActivator(true,		false,	false,	false,	false	); break;
			case 2: StarActivator(true,		true,	false,	false,	false	); break;
			case 3: StarActivator(true,		true,	true,	false,	false	); break;
			case 4: StarActivator(true,		true,	true,	true,	false	); break;
			case 5: StarActivator(true,		true,	true,	true,	true	); break;
		}
	}
	#region 별 갯수
	void StarActivator(bool bool0, bool bool1, bool bool2, bool bool3, bool bool4)
	{
		starGos[0].SetActive(bool0);
		starGos[1].SetActive(bool1);
		starGos[2].SetActive(bool2);
		starGos[3].SetActive(bool3);
		starGos[4].SetActive(bool4);
	}
	#endregion
}
