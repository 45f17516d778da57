/*
 * Connects the Tapjoy SDK to the game's gem count. OnEnable subscribes handlers to the SDK's
 * static events and OnDisable removes them. After a successful connect it fetches the currency
 * balance, then creates and preloads the offer placement that ShowOffer later displays. Balance,
 * spend and award responses copy the returned balance into csData.Inst.Gem and refresh the lobby
 * or shop view. Dismissing the offer requests fresh content and a new balance.
 */
using UnityEngine;

public class csTapjoy : MonoBehaviour
{
	/// <summary>
	/// Stays 0 until a balance request finishes, then becomes 1 after a balance response and -1
	/// after a balance failure. Connect callbacks do not change it.
	/// </summary>
	public int isConnect;
	
	/// <summary>
	/// Both placements stay null until the first successful connect, which creates them once.
	/// </summary>
	private TapjoyUnity.TJPlacement InsufficientCurrency;
	private TapjoyUnity.TJPlacement AppLaunch;
	
    static csTapjoy inst;
    
    public static csTapjoy Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csTapjoy>();
            }
            return inst;
        }
    }
    
    /// <summary>
    /// Handlers are attached on each enable. OnDisable must remove the same set, or the static SDK
    /// events keep calling into this object.
    /// </summary>
    void OnEnable()
    {
        TapjoyUnity.Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;
        TapjoyUnity.Tapjoy.OnConnectFailure += HandleOnConnectFailure;
        TapjoyUnity.Tapjoy.OnVideoStart += HandleOnVideoStart;
        TapjoyUnity.Tapjoy.OnVideoError += HandleOnVideoError;
        TapjoyUnity.Tapjoy.OnVideoComplete += HandleOnVideoComplete;
        TapjoyUnity.Tapjoy.OnEarnedCurrency += HandleOnEarnedCurrency;
        TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
        TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
        TapjoyUnity.Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
        TapjoyUnity.Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
        TapjoyUnity.Tapjoy.OnAwardCurrencyResponse += HandleAwardCurrencyResponse;
        TapjoyUnity.Tapjoy.OnAwardCurrencyResponseFailure += HandleAwardCurrencyResponseFailure;
        // OnEarnedCurrency gets a second handler here, so each earn event calls both
        // HandleOnEarnedCurrency and HandleEarnedCurrency. Only HandleEarnedCurrency acts on it.
        TapjoyUnity.Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;
		
		TapjoyUnity.TJPlacement.OnRequestSuccess += HandleOnPlacementRequestSuccess;
		TapjoyUnity.TJPlacement.OnRequestFailure += HandleOnPlacementRequestFailure;
		TapjoyUnity.TJPlacement.OnContentReady += HandleOnPlacementContentReady;
		TapjoyUnity.TJPlacement.OnContentShow += HandleOnPlacementContentShow;
		TapjoyUnity.TJPlacement.OnContentDismiss += HandleOnPlacementContentDismiss;
    }
	
    void OnDisable ()
    {
		TapjoyUnity.TJPlacement.OnContentDismiss -= HandleOnPlacementContentDismiss;
		TapjoyUnity.TJPlacement.OnContentReady -= HandleOnPlacementContentReady;
		TapjoyUnity.TJPlacement.OnContentShow -= HandleOnPlacementContentShow;
		TapjoyUnity.TJPlacement.OnRequestFailure -= HandleOnPlacementRequestFailure;
		TapjoyUnity.TJPlacement.OnRequestSuccess -= HandleOnPlacementRequestSuccess;
		
		TapjoyUnity.Tapjoy.OnConnectSuccess -= HandleOnConnectSuccess;
        TapjoyUnity.Tapjoy.OnConnectFailure -= HandleOnConnectFailure;
        TapjoyUnity.Tapjoy.OnVideoStart -= HandleOnVideoStart;
        TapjoyUnity.Tapjoy.OnVideoError -= HandleOnVideoError;
        TapjoyUnity.Tapjoy.OnVideoComplete -= HandleOnVideoComplete;
        TapjoyUnity.Tapjoy.OnEarnedCurrency -= HandleOnEarnedCurrency;
		
        TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
        TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
        TapjoyUnity.Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
        TapjoyUnity.Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;
        TapjoyUnity.Tapjoy.OnAwardCurrencyResponse -= HandleAwardCurrencyResponse;
        TapjoyUnity.Tapjoy.OnAwardCurrencyResponseFailure -= HandleAwardCurrencyResponseFailure;
        TapjoyUnity.Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;
    }
	
	public void ShowReward()
	{
	}
	
	/// <summary>
	/// Shows the offer only when the placement exists and its content has loaded. Before connect,
	/// or while content is still loading, a notice text from csInfo is shown as a toast instead.
	/// </summary>
	public void ShowOffer()
	{
		if(InsufficientCurrency != null && InsufficientCurrency.IsContentReady())
		{
	    	InsufficientCurrency.ShowContent();
		}
		else
		{
            string word = csInfo.Inst.GetReadyToAD();
            AndroidToast.ShowToastNotification(word, 0);
		}
		
	}
	
    public void GetCurrencyBalance()
    {
        // Works asynchronously: the result arrives later through HandleGetCurrencyBalanceResponse
        // or its failure handler rather than as a return value.
        TapjoyUnity.Tapjoy.GetCurrencyBalance();
    }

    /// <summary>
    /// The new balance arrives through HandleSpendCurrencyResponse. On failure nothing local
    /// changes, so csData.Inst.Gem keeps its old value.
    /// </summary>
    public void SpendCurrency(int c)
    {
        TapjoyUnity.Tapjoy.SpendCurrency(c);
    }

    public void AwardCurrency(int c)
    {
        TapjoyUnity.Tapjoy.AwardCurrency(c);
    }

	private void HandleGetCurrencyBalanceResponse (string currencyName, int balance)
	{
        csData.Inst.Gem = balance;
        
        // Only one view is refreshed: the lobby when its instance is present, otherwise the shop,
        // and neither when both are absent.
        if (csLobbyManager.Inst)
        {
            csLobbyManager.Inst.GemUpdate(balance);
        }
        else if (csShop.Inst)
        {
            csShop.Inst.GemUpdate(balance);
        }
        
		isConnect = 1;
	}
	
	private void HandleGetCurrencyBalanceResponseFailure (string error)
	{
		isConnect = -1;
	}
	
    private void HandleSpendCurrencyResponse(string currencyName, int balance)
    {
        csData.Inst.Gem = balance;
        
        if (csLobbyManager.Inst)
        {
            csLobbyManager.Inst.GemUpdate(balance);
        }
        else if (csShop.Inst)
        {
            csShop.Inst.GemUpdate(balance);
        }   
	}

    private void HandleSpendCurrencyResponseFailure(string error)
    {
	}

    private void HandleAwardCurrencyResponse(string currencyName, int balance)
    {
        // The gained amount is computed before the stored gem count is overwritten, so this order
        // matters. For example, a stored 120 and a response balance of 150 gives a toast for 30.
        string str = csInfo.Inst.GetEarningGem(balance - csData.Inst.Gem);
        AndroidToast.ShowToastNotification(str, 1);
        
        csData.Inst.Gem = balance;
        
        if (csLobbyManager.Inst)
        {
            csLobbyManager.Inst.GemUpdate(balance);
        }
        else if (csShop.Inst)
        {
            csShop.Inst.GemUpdate(balance);
        }
	}
	
    private void HandleAwardCurrencyResponseFailure(string error)
    {
	}
	
	private void HandleEarnedCurrency (string currencyName, int amount)
	{
        // The balance request is asynchronous, so the toast shows the reported amount right away,
        // while csData.Inst.Gem changes only when the balance response arrives.
        GetCurrencyBalance();
        string str = csInfo.Inst.GetEarningGem(amount);

        AndroidToast.ShowToastNotification(str, 1);
	}	
		
	private void HandleOnEarnedCurrency (string currencyName, int amount)
	{
	}
	
	private void HandleOnVideoComplete ()
	{
	}
	
	private void HandleOnVideoError (string error)
	{
	}
	
	private void HandleOnVideoStart ()
	{
	}

	/// <summary>
	/// Fetches the balance, creates each placement only if it is still null so reconnects reuse
	/// them, then requests content so ShowOffer can find it ready later.
	/// </summary>
	private void HandleOnConnectSuccess ()
	{
		GetCurrencyBalance();
		
		if(InsufficientCurrency == null)
		{
			InsufficientCurrency = TapjoyUnity.TJPlacement.CreatePlacement("InsufficientCurrency");
		}
		if(AppLaunch == null)
		{
			AppLaunch = TapjoyUnity.TJPlacement.CreatePlacement("AppLaunch");
		}
		
		InsufficientCurrency.RequestContent();
	}
	
    private void HandleOnConnectFailure()
    {
    }
	
	
	
	private void HandleOnPlacementRequestSuccess(TapjoyUnity.TJPlacement placement)
	{
		
	}
	
	private void HandleOnPlacementRequestFailure(TapjoyUnity.TJPlacement placement, string error)
	{
		
	}

    private void HandleOnPlacementContentReady(TapjoyUnity.TJPlacement placement)
    {
    }

    private void HandleOnPlacementContentShow(TapjoyUnity.TJPlacement placement)
    {
    }

    private void HandleOnPlacementContentDismiss(TapjoyUnity.TJPlacement placement)
    {
		// Placements are matched by the name given at creation. Re-requesting content loads the
		// next offer for a later ShowOffer, and the balance is fetched again after any placement
		// closes.
		if(placement.GetName() == "InsufficientCurrency")
		{
			InsufficientCurrency.RequestContent();
		}
		GetCurrencyBalance();
	}
}
