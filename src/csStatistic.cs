/*
 * Fills a statistics screen from saved counters. SetStatistic reads integer values from csData by
 * csWords keys, derives a tap success rate and a kill ratio, and writes each into a label after a
 * caption from csInfo. It also calls GetSumChara, which names every character sprite, turns the
 * sprites of unlocked classes white and counts them. Slot order in both serialized arrays is fixed
 * by the code, so the scene must supply at least 8 labels and 46 sprites. The shared instance is
 * found lazily through Inst.
 */
using UnityEngine;

public class csStatistic : MonoBehaviour {

	[SerializeField]
	UILabel[] lbls;
	
	/// <summary>
	/// Slots 0 to 38 are tied to the class cases in GetSumChara and slots 39 to 45 to the boss
	/// entries after the loop, so the array needs at least 46 elements laid out in that order.
	/// </summary>
	public UISprite[] charaSprs;
	
	static csStatistic inst;
	
	/// <summary>
	/// Cached on first access by searching the scene. Unity's equality makes a destroyed instance
	/// compare equal to null, so a later access searches again, and the result is null when no
	/// active csStatistic exists.
	/// </summary>
	public static csStatistic Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csStatistic>();
			}
			return inst;
		}
	}

	/// <summary>
	/// Safe to call repeatedly, since every label text is rebuilt from the currently saved values
	/// on each call.
	/// </summary>
	public void SetStatistic()
	{
		int infinite = csData.Inst.GetInt(csWords.INFINITE_WAVE);
		// The stored wave value is displayed one higher, so a stored 4 shows as 5.
		infinite ++;
		int highest = csData.Inst.GetInt(csWords.HIGHEST);
		
		int total_tap = csData.Inst.GetInt(csWords.TOTAL_TAP);
		int success_tap = csData.Inst.GetInt(csWords.SUCCESS_TAP);
		
		int kill = csData.Inst.GetInt(csWords.KILL);
		int death = csData.Inst.GetInt(csWords.DEATH);
		
		// Called for its effect on charaSprs as well as for its count, so the sprite grid is
		// refreshed every time the statistics are shown.
		int sumChara = GetSumChara();
		
		// With no taps the rate is 0 instead of a division by zero. For example, 30 successful
		// taps out of 40 gives 0.75.
		float tapPercent = total_tap > 0 ? (float)success_tap/(float)total_tap : 0f;
		// With zero deaths the ratio falls back to the raw kill count, so 5 kills and 0 deaths
		// gives 5, while 7 kills and 2 deaths gives 3.5.
		float killRatio = death > 0 ? (float)kill/(float)death : (float)kill;
		
		// Each caption is concatenated directly with the number, so any separator or spacing has
		// to be part of the caption text itself.
		lbls[0].text =csInfo.Inst.GetStatisticsWord(0) + infinite.ToString("0");
		lbls[1].text =csInfo.Inst.GetStatisticsWord(1) + highest.ToString("0");
		lbls[2].text =csInfo.Inst.GetStatisticsWord(2) + total_tap.ToString("0");
		lbls[3].text =csInfo.Inst.GetStatisticsWord(3) + success_tap.ToString("0");
		// The "p" format multiplies by 100 and adds the current culture's percent sign with two
		// decimals, so 0.75 shows as about 75.00 %, with spacing set by the culture.
		lbls[4].text =csInfo.Inst.GetStatisticsWord(4) + tapPercent.ToString("p");
		lbls[5].text =csInfo.Inst.GetStatisticsWord(5) + kill.ToString("0");
		lbls[6].text =csInfo.Inst.GetStatisticsWord(6) + death.ToString("0");
		// The "n" format uses two decimals with group separators, so under an English culture 3.5
		// shows as 3.50 and 1234 as 1,234.00.
		lbls[7].text =csInfo.Inst.GetStatisticsWord(7) + killRatio.ToString("n");
	}
	
	/// <summary>
	/// Sets every sprite's name and returns how many characters are unlocked. Sprites are only ever
	/// set to white and never reset, so locked ones keep whatever color they already had, and a
	/// sprite lit once stays lit on later calls.
	/// </summary>
	int GetSumChara()
	{
		int ret=0;
		// Walks every ClassName value below CLS_NONE, and values with no matching case do nothing.
		// Each case maps its class to a fixed sprite slot, so the case bodies, not the enum order,
		// decide where a class appears.
		for(int i=0; i<(int)csWords.ClassName.CLS_NONE; i++)
		{
			switch(i)
			{
			case (int)csWords.ClassName.MELEE:
				// Sprite names are clsStr followed by the enum's integer value. The MELEE slot is
				// lit and counted with no discovery check, so it always shows as unlocked.
				charaSprs[0].spriteName = csWords.clsStr + i;
				charaSprs[0].color = Color.white;
				ret++;
				break;

			case (int)csWords.ClassName.M10:
				charaSprs[1].spriteName = csWords.clsStr + i;
				// A class counts as discovered when the saved integer under CLASS_DISCV with the
				// class number appended is 1 or more. Otherwise the sprite name is still set, but
				// the color is left unchanged.
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[1].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.M11:
				charaSprs[2].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[2].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.S20:
				charaSprs[3].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[3].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.S21:
				charaSprs[4].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[4].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.S22:
				charaSprs[5].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[5].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.S23:
				charaSprs[6].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[6].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.K30:
				charaSprs[7].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[7].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.K31:
				charaSprs[8].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[8].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.K32:
				charaSprs[9].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[9].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.K33:
				charaSprs[10].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[10].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.D40:
				charaSprs[11].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[11].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.D41:
				charaSprs[12].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[12].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.D42:
				charaSprs[13].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[13].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.D43:
				charaSprs[14].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[14].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.D44:
				charaSprs[15].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[15].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.D45:
				charaSprs[16].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[16].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.D46:
				charaSprs[17].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[17].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.D47:
				charaSprs[18].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[18].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.T50:
				charaSprs[19].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[19].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.T51:
				charaSprs[20].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[20].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.T52:
				charaSprs[21].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[21].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.T53:
				charaSprs[22].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[22].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.T54:
				charaSprs[23].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[23].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.T55:
				charaSprs[24].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[24].color = Color.white;
					ret++;
				}
				break;
			case (int)csWords.ClassName.T56:
				charaSprs[25].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[25].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.T57:
				charaSprs[26].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[26].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.T58:
				charaSprs[27].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[27].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.T59:
				charaSprs[28].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[28].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.Q60:
				charaSprs[29].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[29].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.Q61:
				charaSprs[30].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[30].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.Q62:
				charaSprs[31].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[31].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.Q63:
				charaSprs[32].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[32].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.Q64:
				charaSprs[33].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[33].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.Q65:
				charaSprs[34].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[34].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.Q66:
				charaSprs[35].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[35].color = Color.white;
					ret++;
				}
				break;

			case (int)csWords.ClassName.Q67:
				charaSprs[36].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[36].color = Color.white;
					ret++;
				}
				break;
			case (int)csWords.ClassName.Q68:
				charaSprs[37].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[37].color = Color.white;
					ret++;
				}
				break;
			// Q69 fills slot 38, the last slot set by the loop. Slots 39 onward are set below,
			// whatever the value of CLS_NONE.
			case (int)csWords.ClassName.Q69:
				charaSprs[38].spriteName = csWords.clsStr + i;
				if(csData.Inst.GetInt(csWords.CLASS_DISCV +i) >=1)
				{
					charaSprs[38].color = Color.white;
					ret++;
				}
				break;
			}
		}
		
		// Boss entries sit outside the loop and take their sprite names from their own ClassName
		// values. Unlike the loop, they count only when the saved value is exactly 1, so a stored
		// 2 leaves the sprite unlit and uncounted.
		charaSprs[39].spriteName = csWords.clsStr + (int)csWords.ClassName.BOSS_END10;
		if(csData.Inst.GetInt(csWords.CLASS_DISCV +(int)csWords.ClassName.BOSS_END10) == 1)
		{
			charaSprs[39].color = Color.white;
			ret++;
		}
		charaSprs[40].spriteName = csWords.clsStr + (int)csWords.ClassName.BOSS_END11;
		// Slot 40 takes its sprite name from BOSS_END11, but it is unlocked by the separate
		// IS_THERE_KING key rather than by a CLASS_DISCV key.
		if(csData.Inst.GetInt(csWords.IS_THERE_KING) == 1)
		{
			charaSprs[40].color = Color.white;
			ret++;
		}
		charaSprs[41].spriteName = csWords.clsStr + (int)csWords.ClassName.BOSS_END20;
		if(csData.Inst.GetInt(csWords.CLASS_DISCV +(int)csWords.ClassName.BOSS_END20) == 1)
		{
			charaSprs[41].color = Color.white;
			ret++;
		}
		charaSprs[42].spriteName = csWords.clsStr + (int)csWords.ClassName.BOSS_END30;
		if(csData.Inst.GetInt(csWords.CLASS_DISCV +(int)csWords.ClassName.BOSS_END30) == 1)
		{
			charaSprs[42].color = Color.white;
			ret++;
		}
		charaSprs[43].spriteName = csWords.clsStr + (int)csWords.ClassName.BOSS_END40;
		if(csData.Inst.GetInt(csWords.CLASS_DISCV +(int)csWords.ClassName.BOSS_END40) == 1)
		{
			charaSprs[43].color = Color.white;
			ret++;
		}
		charaSprs[44].spriteName = csWords.clsStr + (int)csWords.ClassName.BOSS_END50;
		if(csData.Inst.GetInt(csWords.CLASS_DISCV +(int)csWords.ClassName.BOSS_END50) == 1)
		{
			charaSprs[44].color = Color.white;
			ret++;
		}
		charaSprs[45].spriteName = csWords.clsStr + (int)csWords.ClassName.BOSS_END60;
		if(csData.Inst.GetInt(csWords.CLASS_DISCV +(int)csWords.ClassName.BOSS_END60) == 1)
		{
			charaSprs[45].color = Color.white;
			ret++;
		}
		
		// The most this can return is 46. Switch case constants are distinct, so at most 39 loop
		// slots are counted, plus the 7 boss slots.
		return ret;
	}
}
