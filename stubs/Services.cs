// Stand-ins for the services around the game: GameAnalytics (logs each event), the billing service (answers
// unpaid; only a test sets Paid), the platform's share sheet, the main-thread dispatcher and Unity's
// Standard Assets camera base.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start,
        Complete,
        Fail
    }

    public enum GAResourceFlowType
    {
        Source
    }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01) =>
            Debug.Log("GameAnalytics progression: " + status + " " + progression01);

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02) =>
            Debug.Log("GameAnalytics progression: " + status + " " + progression01 + " " + progression02);

        public static void NewDesignEvent(string eventName, float eventValue) =>
            Debug.Log("GameAnalytics design: " + eventName + " " + eventValue);

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) =>
            Debug.Log("GameAnalytics resource: " + flowType + " " + amount + " " + currency + " " + itemType + " " + itemId);
    }
}

namespace UnityEngine.Purchasing
{
    public static class Billing
    {
        /// <summary>How the store answers a purchase; only a test's own call sets it.</summary>
        public static bool Paid;

        /// <summary>Answers on the next frame, as the store's dialog closes.</summary>
        public static void Purchase(string product, Action<bool> onResult)
        {
            bool paid = Paid;
            Debug.Log("Billing asked for " + product + ": " + (paid ? "paid" : "unpaid") + " (stand-in)");
            Host.Later(0, () => onResult(paid));
        }
    }
}

public static class NativeShare
{
    public static void Share(string path) => Debug.Log("Shared " + path + " (stand-in)");
}

public class UnityMainThreadDispatcher : MonoBehaviour
{
    static UnityMainThreadDispatcher instance;
    readonly Queue<IEnumerator> queue = new Queue<IEnumerator>();

    public static UnityMainThreadDispatcher Instance()
    {
        if (instance == null)
        {
            instance = new GameObject("UnityMainThreadDispatcher").AddComponent<UnityMainThreadDispatcher>();
            DontDestroyOnLoad(instance.gameObject);
        }
        return instance;
    }

    /// <summary>Runs the coroutine on the dispatcher's next Update.</summary>
    public void Enqueue(IEnumerator action)
    {
        lock (queue) queue.Enqueue(action);
    }

    void Update()
    {
        lock (queue)
        {
            while (queue.Count > 0) StartCoroutine(queue.Dequeue());
        }
    }
}

namespace UnityStandardAssets.Cameras
{
    public abstract class AbstractTargetFollower : MonoBehaviour
    {
    }
}
