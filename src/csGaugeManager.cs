/*
 * Runs the battle's timer and skill gauges and tracks the best combo. Once started as a coroutine,
 * TimeCal drains limitTime every frame. When it reaches zero, the skill gauge resets, the turn's
 * combo is recorded and the enemy attacks. While limitTime stays at or below zero this repeats
 * every frame, but EnemyAttack starts at most once per 0.25 seconds. UpdateHighest later submits
 * and saves the record if it beat the one loaded in Start.
 */
using UnityEngine;
using System.Collections;

public class csGaugeManager : MonoBehaviour
{
	#region	변수 타임바
	float skillTime;
	/// <summary>
	/// Seconds left in the turn; TimeGaugeUpdate shows it as a fraction of
	/// csData.Inst.MaxLimitTime.
	/// </summary>
	float limitTime = 0.5f;

	public float LimitTime
	{
		get { return limitTime; }
		set { limitTime = value; }
	}


	public float SkillTime
	{
		get { return skillTime; }
		set { skillTime = value; }
	}
	#endregion

	#region 변수 스킬게이지
	public UISprite timeGauge;
	public UISprite skillGauge;
	#endregion

	#region 변수 최고기록
	bool isAtk;
	/// <summary>
	/// The record saved before this battle, loaded once in Start.
	/// </summary>
	int preHighest;
	/// <summary>
	/// The best combo this battle that beat preHighest, kept across turns until UpdateHighest
	/// submits it.
	/// </summary>
	public int casheHighest;
	#endregion

	#region 프로퍼티
	private static csGaugeManager inst;
	public static csGaugeManager Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csGaugeManager>();
			}
			return inst;
		}
	}
	#endregion

	void Start()
	{
		preHighest = csData.Inst.GetInt(csWords.HIGHEST);
	}

	#region 타임바 갱신
	public void SkillGaugeUpdate(out float stime)
	{
		// Each call adds one sixteenth, so sixteen calls fill the gauge to 1; nothing caps it
		// there.
		skillTime += 1f/16;
		skillGauge.fillAmount = skillTime;
		stime = skillTime;
	}

	//스킬이 발동된 후 업데이트
	public void SkillGaugeInit()
	{
		skillTime = 0f;
		skillGauge.fillAmount = skillTime;
	}
	#endregion
		
	#region 최고기록
	public void CalculateHighest()
	{
		// Keeps the battle's best combo if it beats the saved record; the turn count is then reset.
		if (csBattleStat.Inst.Highest > preHighest && csBattleStat.Inst.Highest > casheHighest)
		{
			casheHighest = csBattleStat.Inst.Highest;
		}
		csBattleStat.Inst.Highest = 0;
		csBattleStat.Inst.TurnUpdate();
	}

	public void UpdateHighest()
	{
		// Only a new record is submitted, saved and, when Twitter is authorised, posted.
		if (casheHighest > preHighest)
		{
			csGooglePlay.Inst.SubmitScores("YOUR_LEADERBOARD_ID", casheHighest);

			csData.Inst.Set(csWords.HIGHEST, casheHighest);

			if (SA_Singleton<AndroidTwitterManager>.Instance.IsAuthed)
			{
				string str = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH
					? "Highest combo! " + casheHighest + " in Tales of Clicker Knight RPG " + csWords.APP_HOMEPAGE + " #talesofclickerknightrpg"
					: "나의 최고 기록! " + casheHighest + " 테일즈 오브 클리커 나이트 RPG " + csWords.APP_HOMEPAGE + " #talesofclickerknightrpg";
				SA_Singleton<AndroidTwitterManager>.Instance.Post(str);
			}
		}
	}
	#endregion


	public IEnumerator TimeCal()
	{
		// Never ends by itself; it runs until it is stopped or its object is disabled.
		while (true)
		{
			yield return null;
			TimeGaugeUpdate();
		}
	}

	#region 타임게이지 갱신
	void TimeGaugeUpdate()
	{
		limitTime -= Time.deltaTime;
		timeGauge.fillAmount = limitTime / csData.Inst.MaxLimitTime;
		if (limitTime <= 0)
		{
			SkillGaugeInit();
			CalculateHighest();
			EnemyAttack();
		}
	}
	#endregion

	#region 적 선제공격
	void EnemyAttack()
	{
		// isAtk blocks repeat attacks for 0.25 seconds while the timer stays expired.
		if (isAtk)
		{
			return;
		}
		isAtk = true;
		// Prefers a battle manager in the scene and falls back to the special mode's, starting the
		// coroutine by name on that component.
		if (csBattleManager.Inst)
		{
			csBattleManager.Inst.StartCoroutine("EnemyAttack");
		}
		else if (csSpecial.Inst)
		{
			csSpecial.Inst.StartCoroutine("EnemyAttack");
		}
		Invoke("SetIsAtkFalse", 0.25f);
	}
	void SetIsAtkFalse()
	{
		isAtk = false;
	}
	#endregion
}
