// Stand-in for Unity's UNet NetworkManager and an in-process NetworkMatch matchmaker (no socket is opened).
using System.Collections.Generic;
using UnityEngine.Networking.Match;

namespace UnityEngine.Networking
{
    public enum NetworkID : ulong { }

    public class NetworkClient { }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public NetworkMatch matchMaker;
        public string matchName = "default";
        public uint matchSize = 4;
        public string networkAddress = "localhost";
        public int networkPort = 7777;

        void Awake() { singleton = this; }

        public void StartMatchMaker()
        {
            matchMaker = GetComponent<NetworkMatch>();
            if (matchMaker == null) matchMaker = gameObject.AddComponent<NetworkMatch>();
        }
        public NetworkClient StartClient()
        {
            // No connection is made here, unlike Unity, which connects to networkAddress and
            // networkPort; only the OnStartClient hook runs.
            var client = new NetworkClient();
            OnStartClient(client);
            return client;
        }
        public void StopClient()
        {
            OnStopClient();
        }
        public virtual void OnStartClient(NetworkClient client) { }
        public virtual void OnStopClient() { }
        public virtual void OnMatchList(bool success, string extendedInfo, List<MatchInfoSnapshot> matchList) { }
        public virtual void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo) { }
        public virtual void OnMatchJoined(bool success, string extendedInfo, MatchInfo matchInfo) { }
    }
}

namespace UnityEngine.Networking.Match
{
    public class MatchInfo
    {
    }

    public class MatchInfoSnapshot
    {
        public NetworkID networkId { get; internal set; }
        public string name { get; internal set; }
        public int currentSize { get; internal set; }
        public int maxSize { get; internal set; }
    }

    public class NetworkMatch : MonoBehaviour
    {
        public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

        static readonly List<MatchInfoSnapshot> matches = new List<MatchInfoSnapshot>();
        static ulong nextId;
        internal static void Clear() { matches.Clear(); nextId = 0; }

        /// <summary>
        /// Matches live in a static in-process list, and the callback runs at once with a null
        /// coroutine, unlike Unity, which contacts the matchmaking service asynchronously.
        /// </summary>
        public Coroutine CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress,
            string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            var m = new MatchInfoSnapshot { networkId = (NetworkID)nextId++, name = matchName, currentSize = 1, maxSize = (int)matchSize };
            matches.Add(m);
            callback?.Invoke(true, "", new MatchInfo());
            return null;
        }

        public Coroutine ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults,
            int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback)
        {
            var list = matches.FindAll(m => string.IsNullOrEmpty(matchNameFilter) || m.name.Contains(matchNameFilter));
            int start = System.Math.Min(startPageNumber * resultPageSize, list.Count);
            callback?.Invoke(true, "", list.GetRange(start, System.Math.Min(resultPageSize, list.Count - start)));
            return null;
        }

        public Coroutine JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress,
            int eloScoreForClient, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            // The password is ignored here, unlike Unity, where the service checks it.
            var m = matches.Find(x => x.networkId == netId);
            if (m == null || m.currentSize >= m.maxSize) callback?.Invoke(false, m == null ? "Match not found" : "Match full", null);
            else { m.currentSize++; callback?.Invoke(true, "", new MatchInfo()); }
            return null;
        }
    }
}
