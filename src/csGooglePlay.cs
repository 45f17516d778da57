/*
 * Wraps Google Play Games calls behind a scene singleton. It subscribes to connection results in
 * Awake and connects half a second after Start. On success it loads achievements, submits the
 * saved best combo and, the first time only, starts csUpdate's UnlockAch coroutine. The public
 * methods act only while connected, and the two Show methods try to connect otherwise. Each public
 * method catches exceptions and shows them only in debug builds.
 */
using UnityEngine;
using System.Collections;

public class csGooglePlay : MonoBehaviour
{

	private static csGooglePlay inst;
	public static csGooglePlay Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csGooglePlay>();
			}
			return inst;
		}
	}

	void OnDestroy()
	{
		// Skips unsubscribing when the connection singleton has already been destroyed.
		if (!SA_Singleton<GooglePlayConnection>.IsDestroyed)
		{
			GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		}
	}

	void Awake()
	{
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
	}

	IEnumerator Start()
	{
		yield return new WaitForSeconds(0.5f);
		SA_Singleton<GooglePlayConnection>.Instance.Connect();
	}
	
	public void SubmitScores(string leaderboardId, int score)
	{
		try
		{
			if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
			{
				SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(leaderboardId, score);
			}
		}
		catch (System.Exception e)
		{
			if (Debug.isDebugBuild)
			{
				AndroidMessage.Create("ERROR", e.ToString());
			}
		}
	}

	public void UnlockAchievement(string achievementId)
	{
		try
		{
			// Unlocks only an achievement whose state is revealed; an achievement in any other
			// state is left alone.
			if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED
				&&
				SA_Singleton<GooglePlayManager>.Instance.GetAchievement(achievementId).State == GPAchievementState.STATE_REVEALED)
			{
				SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(achievementId);
			}
		}
		catch (System.Exception e)
		{
			if (Debug.isDebugBuild)
			{
				AndroidMessage.Create("ERROR", e.ToString());
			}
		}
	}

	public void ShowAchievement()
	{
		try
		{
			if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
			{
				SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
			}
			else
			{
				SA_Singleton<GooglePlayConnection>.Instance.Connect();
			}
		}
		catch (System.Exception e)
		{
			if (Debug.isDebugBuild)
			{
				AndroidMessage.Create("ERROR", e.ToString());
			}
		}
	}

	public void ShowLeaderBoards()
	{
		try
		{
			if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
			{
				SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById("YOUR_LEADERBOARD_ID");
			}
			else
			{
				SA_Singleton<GooglePlayConnection>.Instance.Connect();
			}
		}
		catch (System.Exception e)
		{
			if (Debug.isDebugBuild)
			{
				AndroidMessage.Create("ERROR", e.ToString());
			}
		}
	}

	void ActionConnectionResultReceived(GooglePlayConnectionResult result)
	{
		if (result.IsSuccess)
		{
			SA_Singleton<GooglePlayManager>.Instance.LoadAchievements();
			SubmitScores("YOUR_LEADERBOARD_ID", csData.Inst.GetInt(csWords.HIGHEST));
			// The GOOGLEPLAY flag makes the unlock pass run once per saved data, and it needs a
			// csUpdate on this same object.
			if (csData.Inst.GetInt("GOOGLEPLAY") == 0)
			{
				csData.Inst.Set("GOOGLEPLAY", 1);
				csUpdate upSc = GetComponent<csUpdate>();
				upSc.StartCoroutine("UnlockAch");
			}
		}
	}
}
