/*
 * Shows the daily dungeon reward: one class on even days of the month and another on odd days,
 * each with its icon and a caption in the current language.
 */
using UnityEngine;

public class csDungeon : MonoBehaviour
{
	public UISprite iconSpr;
	public UILabel classLbl;
	int day;
	void Start()
	{
		day = System.DateTime.Now.Day;
		SetReward();
	}
	void SetReward()
	{
		// Uses the day of the month, so the 31st and the 1st both count as odd and show the same
		// reward.
		switch (day % 2)
		{
			case 0:
				int cls = -8;
				iconSpr.spriteName = csWords.clsStr + cls;
				classLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH
					? "Defeat the boss\r\nto get " + csInfo.Inst.GetClassName(cls) + " by chance"
					: "보스를 무찌르면 확률적으로 " + csInfo.Inst.GetClassName(cls) + "을 얻을 수 있습니다";
				break;
			case 1:
				cls = -9;
				iconSpr.spriteName = csWords.clsStr + cls;
				classLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH
					? "Defeat the boss\r\nto get " + csInfo.Inst.GetClassName(cls) + " by chance"
					: "보스를 무찌르면 확률적으로 " + csInfo.Inst.GetClassName(cls) + "을 얻을 수 있습니다";
				break;
		}
	}
}
