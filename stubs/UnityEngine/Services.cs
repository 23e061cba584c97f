// Stand-ins for the services the game talks to, which are not rebuilt: ads
// (UnityEngine.Advertisements), billing (UnityEngine.Purchasing) and the social platform
// (UnityEngine.Social with UnityEngine.SocialPlatforms). Each prints what the phone would show.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    /// <summary>
    /// Shows what it is asked to show; a video always plays to its end.
    /// </summary>
    public static class Advertisement
    {
        public static void ShowBanner()
        {
            Console.WriteLine("ad: banner");
        }

        public static void Show(string placementId, Action<ShowResult> callback)
        {
            Console.WriteLine("ad: " + placementId + " watched");
            if (callback != null)
            {
                callback(ShowResult.Finished);
            }
        }
    }
}

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// The store. It answers unpaid: a purchase fails and a restore finds nothing, unless a test
    /// has called SellForTests. What it sold is kept beside the player's data, as a receipt.
    /// </summary>
    public static class Store
    {
        static bool selling;

        static string ReceiptPath { get { return Path.Combine(Application.persistentDataPath, "receipts.txt"); } }

        internal static void Reset()
        {
            selling = false;
        }

        public static void SellForTests()
        {
            selling = true;
        }

        public static bool IsOwned(string productId)
        {
            return File.Exists(ReceiptPath) && Array.IndexOf(File.ReadAllLines(ReceiptPath), productId) >= 0;
        }

        internal static bool Buy(string productId)
        {
            if (!selling)
            {
                Console.WriteLine("store: purchase of " + productId + " failed: unpaid");
                return false;
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllLines(ReceiptPath, new[] { productId });
            Console.WriteLine("store: " + productId + " purchased");
            return true;
        }

        internal static bool Restore(string productId)
        {
            bool owned = IsOwned(productId);
            Console.WriteLine(owned ? "store: " + productId + " restored" : "store: restore found nothing");
            return owned;
        }
    }

    /// <summary>
    /// Put beside a Button: a click asks the store for the product, or to restore it, and raises
    /// onPurchaseComplete or onPurchaseFailed.
    /// </summary>
    public class PurchaseButton : MonoBehaviour
    {
        public string productId;
        public bool restore;
        public UnityEvent onPurchaseComplete = new UnityEvent();
        public UnityEvent onPurchaseFailed = new UnityEvent();

        void Start()
        {
            GetComponent<UI.Button>().onClick.AddListener(Purchase);
        }

        public void Purchase()
        {
            bool done = restore ? Store.Restore(productId) : Store.Buy(productId);
            (done ? onPurchaseComplete : onPurchaseFailed).Invoke();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);

        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Hands each call to the active social platform.
    /// </summary>
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}
