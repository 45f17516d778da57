/*
 * Creates a Google +1 button pointing at the app's store page on first use, and shows the existing
 * button on later calls.
 */
using UnityEngine;

public class csGooglePlusButton : MonoBehaviour
{
	AN_PlusButton PlusButton;

	private static csGooglePlusButton inst;
	public static csGooglePlusButton Inst
	{
		// Set in Awake with no lookup, so it is null until this object has woken.
		get { return inst; }
	}

	void Awake()
	{
		inst = this;
	}

	public void Create()
	{
		if (PlusButton != null)
		{
			ShowBtn();
			return;
		}

		string downloadUrl = "https://market.android.com/details?id=" + csInfo.Inst.PKGName;
		PlusButton = new AN_PlusButton(downloadUrl, AN_PlusBtnSize.SIZE_STANDARD, AN_PlusBtnAnnotation.ANNOTATION_NONE);
		PlusButton.SetGravity(TextAnchor.UpperRight);
	}

	/// <summary>
	/// ShowBtn and HideBtn expect Create to have built the button already.
	/// </summary>
	public void ShowBtn()
	{
		if (!PlusButton.IsShowed)
			PlusButton.Show();
	}

	public void HideBtn()
	{
		if (PlusButton.IsShowed)
			PlusButton.Hide();
	}
}
