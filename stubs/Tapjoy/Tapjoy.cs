// Stand-in for the Tapjoy SDK: a gem ledger in memory (0 for a new player), connected on its first frame; requests answer at once through their events.
using System;
using UnityEngine;

namespace TapjoyUnity
{
#pragma warning disable 0067 // video and connect-failure events: there is no video and the connect never fails
    public sealed class Tapjoy
    {
        static int balance;
        static int earned;
        static bool failNextBalance;
        static Connector connector;
        static Action connectSuccess;

        // A fresh start (the host's reset) is a new player with no gems.
        static Tapjoy()
        {
            EngineHost.Resetting += () =>
            {
                balance = 0;
                earned = 0;
                failNextBalance = false;
            };
        }

        // The SDK connects by itself at start: the first listener brings up the hidden object that connects.
        public static event Action OnConnectSuccess
        {
            add
            {
                if (connector == null)
                {
                    GameObject go = new GameObject("~Tapjoy");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    connector = go.AddComponent<Connector>();
                }
                connectSuccess += value;
            }
            remove { connectSuccess -= value; }
        }
        public static event Action OnConnectFailure;
        public static event Action OnVideoStart;
        public static event Action<string> OnVideoError;
        public static event Action OnVideoComplete;
        public static event Action<string, int> OnEarnedCurrency;
        public static event Action<string, int> OnGetCurrencyBalanceResponse;
        public static event Action<string> OnGetCurrencyBalanceResponseFailure;
        public static event Action<string, int> OnSpendCurrencyResponse;
        public static event Action<string> OnSpendCurrencyResponseFailure;
        public static event Action<string, int> OnAwardCurrencyResponse;
        public static event Action<string> OnAwardCurrencyResponseFailure;

        // Test hook: sets the player's gem balance; gems gained so (as from an offer done elsewhere) are told
        // through OnEarnedCurrency after the next balance answer, as the SDK tells of earnings.
        public static void SetBalance(int gems)
        {
            earned = Math.Max(0, earned + gems - balance);
            balance = gems;
        }

        // Test hook: the next GetCurrencyBalance answers its failure event.
        public static void FailNextBalanceRequest()
        {
            failNextBalance = true;
        }

        public static void GetCurrencyBalance()
        {
            if (failNextBalance)
            {
                failNextBalance = false;
                Debug.Log("[Tapjoy] GetCurrencyBalance -> failed");
                OnGetCurrencyBalanceResponseFailure?.Invoke("request failed");
                return;
            }
            Debug.Log("[Tapjoy] GetCurrencyBalance -> balance " + balance);
            OnGetCurrencyBalanceResponse?.Invoke("gems", balance);
            if (earned > 0)
            {
                int amount = earned;
                earned = 0;
                Debug.Log("[Tapjoy] EarnedCurrency " + amount);
                OnEarnedCurrency?.Invoke("gems", amount);
            }
        }

        public static void SpendCurrency(int amount)
        {
            if (amount > balance)
            {
                Debug.Log("[Tapjoy] SpendCurrency " + amount + " -> failed, balance " + balance);
                OnSpendCurrencyResponseFailure?.Invoke("balance too low");
                return;
            }
            balance -= amount;
            Debug.Log("[Tapjoy] SpendCurrency " + amount + " -> balance " + balance);
            OnSpendCurrencyResponse?.Invoke("gems", balance);
        }

        public static void AwardCurrency(int amount)
        {
            balance += amount;
            Debug.Log("[Tapjoy] AwardCurrency " + amount + " -> balance " + balance);
            OnAwardCurrencyResponse?.Invoke("gems", balance);
        }

        class Connector : MonoBehaviour
        {
            void Start()
            {
                Debug.Log("[Tapjoy] Connect -> connected");
                connectSuccess?.Invoke();
            }
        }
    }

    public class TJPlacement
    {
        public static event Action<TJPlacement> OnRequestSuccess;
        public static event Action<TJPlacement, string> OnRequestFailure;
        public static event Action<TJPlacement> OnContentReady;
        public static event Action<TJPlacement> OnContentShow;
        public static event Action<TJPlacement> OnContentDismiss;

        readonly string name;

        TJPlacement(string name)
        {
            this.name = name;
        }

        public static TJPlacement CreatePlacement(string placementName)
        {
            Debug.Log("[Tapjoy] CreatePlacement " + placementName);
            return new TJPlacement(placementName);
        }

        // No ad network: the request succeeds but content never arrives.
        public void RequestContent()
        {
            Debug.Log("[Tapjoy] RequestContent " + name + " -> no content");
            OnRequestSuccess?.Invoke(this);
        }

        public bool IsContentReady()
        {
            return false;
        }

        public void ShowContent()
        {
            Debug.Log("[Tapjoy] ShowContent " + name + " -> nothing to show");
        }

        public string GetName()
        {
            return name;
        }
    }
#pragma warning restore 0067
}
