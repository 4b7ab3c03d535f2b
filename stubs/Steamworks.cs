// Stands in for the Steamworks.NET wrapper of the Steam client API and its SteamManager script:
// one local user whose stats, achievements and leaderboards are kept in memory. Results are
// queued by the calls and delivered by SteamAPI.RunCallbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultInvalidParam = 8,
    }

    public enum ELeaderboardSortMethod
    {
        k_ELeaderboardSortMethodDescending = 2,
    }

    public enum ELeaderboardDisplayType
    {
        k_ELeaderboardDisplayTypeNumeric = 1,
    }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodKeepBest = 1,
    }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobal = 0,
    }

    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
    }

    public struct CGameID
    {
        public ulong m_GameID;
        // An app's game id is its app id in the low 24 bits (type "app" is 0).
        public CGameID(AppId_t nAppID) { m_GameID = nAppID.m_AppId & 0xFFFFFFu; }
        public static explicit operator ulong(CGameID id) { return id.m_GameID; }
    }

    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
        public override string ToString() { return m_SteamID.ToString(); }
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;
        public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
        public static bool operator ==(SteamLeaderboard_t a, SteamLeaderboard_t b) { return a.m_SteamLeaderboard == b.m_SteamLeaderboard; }
        public static bool operator !=(SteamLeaderboard_t a, SteamLeaderboard_t b) { return !(a == b); }
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;
        public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
        public int m_nGlobalRankPrevious;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
        public int m_cDetails;
    }

    /// <summary>A listener for one kind of broadcast result; it stays registered.</summary>
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);
        private readonly DispatchDelegate m_Func;

        private Callback(DispatchDelegate func) { m_Func = func; }

        public static Callback<T> Create(DispatchDelegate func)
        {
            var cb = new Callback<T>(func);
            LocalSteam.Listeners.Add(cb);
            return cb;
        }

        internal void Dispatch(T param) { m_Func(param); }
    }

    /// <summary>Receives the result of the one API call given to Set (a new Set replaces it).</summary>
    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);
        private APIDispatchDelegate m_Func;
        private ulong m_hAPICall;

        private CallResult(APIDispatchDelegate func) { m_Func = func; }

        /// <summary>
        /// Steamworks.NET throws from Set when neither Create nor Set gave a function; here the
        /// handle is taken anyway and its result is later dropped.
        /// </summary>
        public static CallResult<T> Create(APIDispatchDelegate func = null)
        {
            var cr = new CallResult<T>(func);
            LocalSteam.Listeners.Add(cr);
            return cr;
        }

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null)
                m_Func = func;
            m_hAPICall = hAPICall.m_SteamAPICall;
        }

        internal void Dispatch(ulong call, T param)
        {
            if (m_hAPICall != call || call == 0)
                return;
            m_hAPICall = 0;
            // The IO-failure flag is always false here, since no call can fail; the real wrapper
            // passes true when the Steam client reports the call as failed.
            m_Func?.Invoke(param, false);
        }
    }

    /// <summary>The in-memory Steam service: its state, the result queue and the delivery.</summary>
    internal static class LocalSteam
    {
        internal const uint AppId = 480;
        internal static readonly CSteamID User = new CSteamID(76561197960265729UL);

        internal sealed class Entry
        {
            public CSteamID user;
            public int score;
            public int[] details;
            public int rank;
        }

        internal sealed class Board
        {
            public string name;
            public List<Entry> entries = new List<Entry>();
        }

        internal static bool Initialized;
        internal static bool StatsLoaded;
        internal static readonly List<object> Listeners = new List<object>();
        internal static readonly List<Action> Queue = new List<Action>();
        internal static readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
        internal static readonly HashSet<string> Achieved = new HashSet<string>();
        internal static readonly List<string> Unstored = new List<string>();
        internal static readonly List<Board> Boards = new List<Board>();
        internal static readonly List<Entry[]> Downloads = new List<Entry[]>();
        private static ulong s_lastCall;

        static LocalSteam()
        {
            Host.ResetHooks += Reset;
        }

        internal static ulong GameId { get { return (ulong)new CGameID(new AppId_t(AppId)); } }

        private static void Reset()
        {
            Initialized = StatsLoaded = false;
            Listeners.Clear();
            Queue.Clear();
            Stats.Clear();
            Achieved.Clear();
            Unstored.Clear();
            Boards.Clear();
            Downloads.Clear();
            s_lastCall = 0;
            Steamworks.NET.SteamManager.s_instance = null;
        }

        internal static void Broadcast<T>(T data)
        {
            foreach (var l in Listeners.ToArray())
                (l as Callback<T>)?.Dispatch(data);
        }

        /// <summary>Queues a call's result and returns the handle a CallResult is Set with.</summary>
        internal static SteamAPICall_t Post<T>(T data)
        {
            ulong call = ++s_lastCall;
            Queue.Add(() =>
            {
                foreach (var l in Listeners.ToArray())
                    (l as CallResult<T>)?.Dispatch(call, data);
            });
            return new SteamAPICall_t(call);
        }

        internal static Board Find(SteamLeaderboard_t h)
        {
            ulong i = h.m_SteamLeaderboard;
            return i >= 1 && i <= (ulong)Boards.Count ? Boards[(int)i - 1] : null;
        }
    }

    public static class SteamAPI
    {
        /// <summary>
        /// Always true here, with no Steam client needed; the real Init fails when the client is
        /// not running or the app cannot be identified.
        /// </summary>
        public static bool Init()
        {
            LocalSteam.Initialized = true;
            LocalSteam.StatsLoaded = false;
            return true;
        }

        /// <summary>Delivers the results queued so far; those queued by the handlers wait for the next call.</summary>
        public static void RunCallbacks()
        {
            var due = LocalSteam.Queue.ToArray();
            LocalSteam.Queue.Clear();
            foreach (var deliver in due)
                deliver();
        }
    }

    public static class SteamUtils
    {
        /// <summary>
        /// A fixed app id here; the real call returns the running game's.
        /// </summary>
        public static AppId_t GetAppID()
        {
            return new AppId_t(LocalSteam.AppId);
        }
    }

    public static class SteamFriends
    {
        /// <summary>
        /// The local user's name comes from the operating system account, not a Steam persona name.
        /// </summary>
        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            return steamIDFriend.m_SteamID == LocalSteam.User.m_SteamID ? Environment.UserName : "[unknown]";
        }
    }

    public static class SteamUserStats
    {
        public static bool RequestCurrentStats()
        {
            if (!LocalSteam.Initialized)
                return false;
            var data = new UserStatsReceived_t { m_nGameID = LocalSteam.GameId, m_eResult = EResult.k_EResultOK };
            LocalSteam.Queue.Add(() =>
            {
                LocalSteam.StatsLoaded = true;
                LocalSteam.Broadcast(data);
            });
            return true;
        }

        // Every stat and achievement name is known to this stand-in: stats start at 0, achievements locked.
        public static bool GetStat(string pchName, out int pData)
        {
            LocalSteam.Stats.TryGetValue(pchName, out pData);
            if (!LocalSteam.StatsLoaded)
                pData = 0;
            return LocalSteam.StatsLoaded;
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (!LocalSteam.StatsLoaded)
                return false;
            LocalSteam.Stats[pchName] = nData;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = LocalSteam.StatsLoaded && LocalSteam.Achieved.Contains(pchName);
            return LocalSteam.StatsLoaded;
        }

        public static bool SetAchievement(string pchName)
        {
            if (!LocalSteam.StatsLoaded)
                return false;
            if (LocalSteam.Achieved.Add(pchName))
                LocalSteam.Unstored.Add(pchName);
            return true;
        }

        // No partner-site texts here: the display name is the API name, the description empty.
        public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
        {
            return LocalSteam.StatsLoaded && pchKey == "name" ? pchName : "";
        }

        /// <summary>Queues UserStatsStored_t, then UserAchievementStored_t for each achievement unlocked since the last store.</summary>
        public static bool StoreStats()
        {
            if (!LocalSteam.StatsLoaded)
                return false;
            ulong game = LocalSteam.GameId;
            var stored = new UserStatsStored_t { m_nGameID = game, m_eResult = EResult.k_EResultOK };
            LocalSteam.Queue.Add(() => LocalSteam.Broadcast(stored));
            foreach (var name in LocalSteam.Unstored)
            {
                var ach = new UserAchievementStored_t { m_nGameID = game, m_rgchAchievementName = name };
                LocalSteam.Queue.Add(() => LocalSteam.Broadcast(ach));
            }
            LocalSteam.Unstored.Clear();
            return true;
        }

        // Descending and numeric are the only sort and display kinds here.
        public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
        {
            int i = LocalSteam.Boards.FindIndex(b => b.name == pchLeaderboardName);
            if (i < 0)
            {
                LocalSteam.Boards.Add(new LocalSteam.Board { name = pchLeaderboardName });
                i = LocalSteam.Boards.Count - 1;
            }
            // The lookup never fails here: m_bLeaderboardFound is always 1, where Steam can report
            // 0 when a board cannot be found or made.
            return LocalSteam.Post(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)i + 1), m_bLeaderboardFound = 1 });
        }

        /// <summary>Keep-best on a descending board: a new score replaces the user's entry only when higher.</summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            // The upload method is ignored and keep-best always applies, so a lower score never
            // replaces a higher one here, even where the real force-update method would.
            var result = new LeaderboardScoreUploaded_t { m_nScore = nScore };
            var board = LocalSteam.Find(hSteamLeaderboard);
            if (board != null)
            {
                int prev = board.entries.FindIndex(e => e.user.m_SteamID == LocalSteam.User.m_SteamID);
                var old = prev < 0 ? null : board.entries[prev];
                bool change = old == null || nScore > old.score;
                if (change)
                {
                    board.entries.Remove(old);
                    var details = (pScoreDetails ?? new int[0]).Take(Math.Max(cScoreDetailsCount, 0)).ToArray();
                    board.entries.Add(new LocalSteam.Entry { user = LocalSteam.User, score = nScore, details = details });
                    // Stable sort: equal scores keep the earlier upload first.
                    board.entries = board.entries.OrderByDescending(e => e.score).ToList();
                }
                result.m_bSuccess = 1;
                result.m_bScoreChanged = (byte)(change ? 1 : 0);
                result.m_nGlobalRankPrevious = prev + 1;
                result.m_nGlobalRankNew = board.entries.FindIndex(e => e.user.m_SteamID == LocalSteam.User.m_SteamID) + 1;
            }
            return LocalSteam.Post(result);
        }

        /// <summary>Global request: the entries ranked nRangeStart to nRangeEnd inclusive (1 is the top).</summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            // The request kind is ignored; only the global ranking from the top of the board is
            // served.
            var got = new List<LocalSteam.Entry>();
            var board = LocalSteam.Find(hSteamLeaderboard);
            for (int r = Math.Max(nRangeStart, 1); board != null && r <= nRangeEnd && r <= board.entries.Count; r++)
            {
                var e = board.entries[r - 1];
                got.Add(new LocalSteam.Entry { user = e.user, score = e.score, details = e.details, rank = r });
            }
            LocalSteam.Downloads.Add(got.ToArray());
            return LocalSteam.Post(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = hSteamLeaderboard,
                m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t((ulong)LocalSteam.Downloads.Count),
                m_cEntryCount = got.Count
            });
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = new LeaderboardEntry_t();
            ulong h = hSteamLeaderboardEntries.m_SteamLeaderboardEntries;
            if (h < 1 || h > (ulong)LocalSteam.Downloads.Count)
                return false;
            var set = LocalSteam.Downloads[(int)h - 1];
            if (index < 0 || index >= set.Length)
                return false;
            var e = set[index];
            pLeaderboardEntry.m_steamIDUser = e.user;
            pLeaderboardEntry.m_nGlobalRank = e.rank;
            pLeaderboardEntry.m_nScore = e.score;
            pLeaderboardEntry.m_cDetails = e.details.Length;
            if (pDetails != null)
                Array.Copy(e.details, pDetails, Math.Min(e.details.Length, Math.Min(cDetailsMax, pDetails.Length)));
            return true;
        }
    }
}

namespace Steamworks.NET
{
    /// <summary>Makes itself on first use, kept across scenes; starts the API and pumps its callbacks each frame.</summary>
    public class SteamManager : MonoBehaviour
    {
        internal static SteamManager s_instance;
        private bool m_bInitialized;

        public static SteamManager Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new GameObject("SteamManager").AddComponent<SteamManager>();
                return s_instance;
            }
        }

        public static bool Initialized { get { return Instance.m_bInitialized; } }

        /// <summary>
        /// Unlike the Steamworks.NET script, a second SteamManager is not destroyed but takes over
        /// the instance and calls Init again, and there is no OnDestroy to shut the API down.
        /// </summary>
        private void Awake()
        {
            s_instance = this;
            DontDestroyOnLoad(gameObject);
            m_bInitialized = SteamAPI.Init();
        }

        private void Update()
        {
            if (m_bInitialized)
                SteamAPI.RunCallbacks();
        }
    }
}
