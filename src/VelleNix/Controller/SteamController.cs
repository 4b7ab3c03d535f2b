/*
 * Reads the player's level and found-target count from Steam user stats, unlocks achievements when
 * those counts pass thresholds, writes changed counts back, and runs a leaderboard round trip.
 * When enabled it registers Steam callbacks and asks for the "PlayerValue" leaderboard; the find
 * result triggers a score upload, and a successful upload triggers a download of the top global
 * entries, which are logged. Each frame, Update first requests current stats once, then waits
 * until OnUserStatsReceived sets m_bStatsValid. After that it checks achievement thresholds and
 * pushes stats to Steam. Game code changes the counts through UpdateLevel, UpdateFindedCount and
 * OnGameStateChange, which only set the shared m_bStoreStats flag; the actual store happens on the
 * next Update.
 */
using Steamworks;
using Steamworks.NET;
using UnityEngine;

namespace VelleNix.Controller
{
    /// <summary>
    /// Singleton-style component: the static Ins points at the instance whose Awake ran last, and
    /// it stays null until some instance has awoken.
    /// </summary>
    public class SteamController : MonoBehaviour
    {
        private static SteamController ins;
        /// <summary>
        /// Each member's ToString() is the API name passed to SetAchievement and GetAchievement, so
        /// Achievement.FIND_20 is sent as "FIND_20". A renamed member would no longer match its
        /// Steam achievement.
        /// </summary>
        private enum Achievement : int
        {
            LEVEL1 = 0,
            FIND_20,
            FIND_50,
            FIND_100,
            FIND_150,
            FIND_200,
            FIND_300,
            LEVEL8,
            LEVEL10,
        };
        private CGameID m_GameID;
        /// <summary>
        /// One entry per enum member, in enum order. The name and description given here are
        /// replaced by Steam's display attributes once stats arrive.
        /// </summary>
        private readonly AchievementData[] _achievements = new AchievementData[]
        {
            new AchievementData(Achievement.LEVEL1, "LEVEL1", ""),
            new AchievementData(Achievement.FIND_20, "FIND_20", ""),
            new AchievementData(Achievement.FIND_50, "FIND_50", ""),
            new AchievementData(Achievement.FIND_100, "FIND_100", ""),
            new AchievementData(Achievement.FIND_150, "FIND_150", ""),
            new AchievementData(Achievement.FIND_200, "FIND_200", ""),
            new AchievementData(Achievement.FIND_300, "FIND_300", ""),
            new AchievementData(Achievement.LEVEL8, "LEVEL8", ""),
            new AchievementData(Achievement.LEVEL10, "LEVEL10", "")
        };
        /// <summary>
        /// Set once RequestCurrentStats has returned true, so the request is not repeated every
        /// frame; it is reset in OnEnable.
        /// </summary>
        private bool m_bRequestedStats;
        /// <summary>
        /// Becomes true only in OnUserStatsReceived after an OK result. Until then, Update stops
        /// before any achievement or store work, and the public update methods ignore their input.
        /// </summary>
        private bool m_bStatsValid;
        /// <summary>
        /// Dirty flag: when true and GameDataManager.syncdata is set, the next Update writes both
        /// counts to Steam. It stays true while StoreStats keeps returning false.
        /// </summary>
        private bool m_bStoreStats;

		/// <summary>
		/// Stays zero until a leaderboard is found; UploadScore and DownloadLeaderboardEntries do
		/// nothing while it is zero.
		/// </summary>
		private SteamLeaderboard_t m_SteamLeaderboard;

		private int _currentLevel;
        private int _findedTargetCount;

        /// <summary>
        /// The score that is uploaded once the leaderboard is found, and again every time an upload
        /// reports failure.
        /// </summary>
        private int testScore = 100;

        /// <summary>
        /// The callback objects are held in fields for the component's lifetime so they keep
        /// receiving Steam events.
        /// </summary>
        protected Callback<UserStatsReceived_t> m_UserStatsReceived;
        protected Callback<UserStatsStored_t> m_UserStatsStored;
        protected Callback<UserAchievementStored_t> m_UserAchievementStored;

        protected CallResult<LeaderboardFindResult_t> m_LeaderboardFindResult;
        protected CallResult<LeaderboardScoreUploaded_t> m_LeaderboardScoreUploaded;
        protected CallResult<LeaderboardScoresDownloaded_t> m_LeaderboardScoresDownloaded;

        public static SteamController Ins { get => ins; }

        /// <summary>
        /// Per-achievement state. m_bAchieved is filled from Steam on load and set by
        /// UnlockAchievement. Update skips entries where it is true, so SetAchievement is not
        /// called twice for the same achievement while it stays true.
        /// </summary>
        private class AchievementData
        {
            public readonly Achievement m_eAchievementID;
            public string m_strName;
            public string m_strDescription;
            public bool m_bAchieved;

            public AchievementData(Achievement achievementID, string name, string desc)
            {
                m_eAchievementID = achievementID;
                m_strName = name;
                m_strDescription = desc;
                m_bAchieved = false;
            }
        }

        void Awake()
        {
            ins = this;
        }

        // Use this for initialization
        private void OnEnable()
        {
            // Without an initialized Steam API nothing is registered, and Update likewise returns
            // at its top every frame.
            if (!SteamManager.Initialized)
                return;

            // The app ID becomes the game ID compared against m_nGameID in every stats callback,
            // so events for other games are ignored.
            m_GameID = new CGameID(SteamUtils.GetAppID());
            m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
            m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
            m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
            m_LeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
            m_LeaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);

            m_LeaderboardScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardScoresDownloaded);

            m_bRequestedStats = false;
            m_bStatsValid = false;

            // Asks for a descending, numeric leaderboard, so higher scores rank first. The answer
            // arrives in OnLeaderboardFindResult, which starts the upload.
            SteamAPICall_t hSteamAPICall = SteamUserStats.FindOrCreateLeaderboard("PlayerValue",
                ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
            m_LeaderboardFindResult.Set(hSteamAPICall);
        }

        private void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
        {
            // Results for any leaderboard handle other than the one found earlier are dropped.
            if (pCallback.m_hSteamLeaderboard == m_SteamLeaderboard)
            {
                if (pCallback.m_cEntryCount > 0)
                {
                    Debug.Log("排行榜数据量：" + pCallback.m_cEntryCount.ToString());
                    // Reads each downloaded entry by its index into the result set. With the
                    // request made in DownloadLeaderboardEntries there are at most 8 entries, i
                    // from 0 to 7.
                    for (int i = 0; i < pCallback.m_cEntryCount; i++)
                    {
                        int[] PKData = new int[pCallback.m_cEntryCount];
                        LeaderboardEntry_t PKLeaderboardData;

                        SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out PKLeaderboardData, PKData, pCallback.m_cEntryCount);

                        // Logs the entry's Steam ID, score, global rank and details count, plus
                        // the persona name Steam returns for that user.
                        Debug.Log("用户ID：" + PKLeaderboardData.m_steamIDUser + "用户分数" + PKLeaderboardData.m_nScore + "用户排名" + PKLeaderboardData.m_nGlobalRank + "Details" + PKLeaderboardData.m_cDetails + "  " + SteamFriends.GetFriendPersonaName(PKLeaderboardData.m_steamIDUser));
                    }
                }
                else
                {
                    Debug.LogError("排行榜数据为空！");
                }
            }
        }

        private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
        {
            // Any result other than success sends testScore again, which starts a new upload call
            // result.
            if (pCallback.m_bSuccess != 1)
            {
                UploadScore(testScore);
                return;
            }

            Debug.Log("成功上传价值数据：" + pCallback.m_nScore.ToString() + "榜内数据是否需要变更：" + pCallback.m_bScoreChanged.ToString() + "新的排名：" + pCallback.m_nGlobalRankNew.ToString() + "上次排名：" + pCallback.m_nGlobalRankPrevious.ToString());

            // Only a successful upload leads on to downloading the leaderboard entries.
            DownloadLeaderboardEntries();
        }

        private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
        {
            if (!SteamManager.Initialized)
                return;

            // A zero handle or a not-found flag ends the chain here: m_SteamLeaderboard stays
            // zero, so no upload or download happens later.
            if (pCallback.m_hSteamLeaderboard.m_SteamLeaderboard == 0 || pCallback.m_bLeaderboardFound == 0)
            {
                Debug.LogError("There is no Leaderboard found");
                return;
            }

            m_SteamLeaderboard = pCallback.m_hSteamLeaderboard;
            UploadScore(testScore);
        }

		public void UploadScore(int score)
		{
			// Before the leaderboard is found, the call does nothing and reports nothing.
			if (m_SteamLeaderboard.m_SteamLeaderboard != 0)
			{
                Debug.Log("上传分数");
				// KeepBest: with the descending sort, a score of 80 uploaded after a stored 100
				// leaves 100 on the board; m_bScoreChanged in the result tells which case
				// happened.
				SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(m_SteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0);
				m_LeaderboardScoreUploaded.Set(hSteamAPICall);
			}
		}

		public void DownloadLeaderboardEntries()
		{
			if (m_SteamLeaderboard.m_SteamLeaderboard != 0)
			{
                Debug.Log("请求排行榜数据");
				// Global request for ranks 1 through 8 inclusive.
				SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard,
					ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal,/*"查询排行榜的区间  全球/同好者/关注者/用户列表"*/
					1,/*"从第几个位置开始下载数据"*/ 
					8/*"要下载的数据位数"*/
					);
				m_LeaderboardScoresDownloaded.Set(hSteamAPICall);
			}
		}

		// Update is called once per frame
		private void Update()
        {
            if (!SteamManager.Initialized)
            {
                Debug.Log("SteamManager not Initialized");
                return;
            }

            // Stats are requested one time. If RequestCurrentStats returns false, the flag stays
            // false and the request is retried next frame.
            if (!m_bRequestedStats)
            {
                // Is Steam Loaded? if no, can't get stats, done
                if (!SteamManager.Initialized)
                {
                    m_bRequestedStats = true;
                    return;
                }

                // If yes, request our stats
                bool bSuccess = SteamUserStats.RequestCurrentStats();

                // This function should only return false if we weren't logged in, and we already checked that.
                // But handle it being false again anyway, just ask again later.
                m_bRequestedStats = bSuccess;
            }

            // Everything below needs stats loaded, because the thresholds compare against counts
            // that OnUserStatsReceived reads from Steam.
            if (!m_bStatsValid)
                return;

            // Get info from sources
            foreach (var achievement in _achievements)
            {
                // Thresholds are checked every frame against the local counts. For example,
                // _findedTargetCount 55 unlocks FIND_20 and FIND_50 in the same pass, and later
                // passes skip them because m_bAchieved is now true.
                if (!achievement.m_bAchieved)
                {
                    switch (achievement.m_eAchievementID)
                    {
                        case Achievement.LEVEL1:
                            if (_currentLevel >= 1)
                                UnlockAchievement(achievement);
                            break;
                        case Achievement.FIND_20:
                            if (_findedTargetCount >= 20)
                                UnlockAchievement(achievement);
                            break;
                        case Achievement.FIND_50:
                            if (_findedTargetCount >= 50)
                                UnlockAchievement(achievement);
                            break;
                        case Achievement.FIND_100:
                            if (_findedTargetCount >= 100)
                                UnlockAchievement(achievement);
                            break;
                        case Achievement.FIND_150:
                            if (_findedTargetCount >= 150)
                                UnlockAchievement(achievement);
                            break;
                        case Achievement.FIND_200:
                            if (_findedTargetCount >= 200)
                                UnlockAchievement(achievement);
                            break;
                        case Achievement.FIND_300:
                            if (_findedTargetCount >= 300)
                                UnlockAchievement(achievement);
                            break;
                        case Achievement.LEVEL8:
                            if (_currentLevel >= 8)
                                UnlockAchievement(achievement);
                            break;
                        case Achievement.LEVEL10:
                            if (_currentLevel >= 10)
                                UnlockAchievement(achievement);
                            break;
                    }
                }
            }

            // While GameDataManager.syncdata is false, the game manager's values take priority and
            // replace the local counts. syncdata turns true only when StoreStats succeeds, so this
            // branch repeats each frame until then. Because thresholds run above this step, counts
            // copied here are evaluated on the next frame.
            if (!GameDataManager.syncdata)
            {
                SteamUserStats.SetStat("CurrentLevel", GameDataManager.currentLevel);
                SteamUserStats.SetStat("FindedTargetCount", GameDataManager.findedTargetCount);
                _currentLevel = GameDataManager.currentLevel;
                _findedTargetCount = GameDataManager.findedTargetCount;
                GameDataManager.syncdata = SteamUserStats.StoreStats();
            }
            else
            {
                // Normal path: local counts changed by the update methods or an unlock are written
                // back only when flagged.
                if (m_bStoreStats)
                {
                    SteamUserStats.SetStat("CurrentLevel", _currentLevel);
                    SteamUserStats.SetStat("FindedTargetCount", _findedTargetCount);
                    var success = SteamUserStats.StoreStats();
                    // If this failed, we never sent anything to the server, try
                    // again later.
                    m_bStoreStats = !success;
                }
            }
        }

        public void UpdateLevel(int level)
        {
            // Calls before stats are valid are dropped, because OnUserStatsReceived would
            // overwrite the fields with Steam's values. An unchanged value does not set the dirty
            // flag.
            if (!m_bStatsValid || _currentLevel == level)
                return;
            _currentLevel = level;
            m_bStoreStats = true;
        }

        public void UpdateFindedCount(int count)
        {
            if (!m_bStatsValid || _findedTargetCount == count)
                return;
            _findedTargetCount = count;
            m_bStoreStats = true;
        }

        public void OnGameStateChange(EClientGameState eNewState)
        {
            if (!m_bStatsValid)
                return;

            // CurrentLevel adds one level and FindedTargetCount adds one found target. For
            // example, level 7 becomes 8 and LEVEL8 unlocks on the next Update. Any other state
            // changes no count but still sets the dirty flag.
            if (eNewState == EClientGameState.CurrentLevel)
            {
                _currentLevel += 1;
            }
            else if (eNewState == EClientGameState.FindedTargetCount)
            {
                _findedTargetCount += 1;
            }
            m_bStoreStats = true;
        }

        private void UnlockAchievement(AchievementData achievement)
        {
            // Marked locally first, so the Update loop stops re-checking this entry even before
            // Steam confirms the unlock.
            achievement.m_bAchieved = true;

            // mark it down
            SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());

            // Store stats end of frame
            m_bStoreStats = true;
        }

        /// <summary>
        /// Handles both real stats results and the synthetic one built by OnUserStatsStored; in
        /// both cases local state is reloaded from the Steam values.
        /// </summary>
        void OnUserStatsReceived(UserStatsReceived_t pCallback)
        {
            if (!SteamManager.Initialized)
                return;

            // we may get callbacks for other games' stats arriving, ignore them
            if ((ulong)m_GameID == pCallback.m_nGameID)
            {
                if (EResult.k_EResultOK == pCallback.m_eResult)
                {
                    UnityEngine.Debug.Log("Received stats and achievements from Steam\n");

                    m_bStatsValid = true;

                    // load achievements
                    foreach (var ach in _achievements)
                    {
                        // The out argument writes straight into m_bAchieved, so achievements
                        // already unlocked on Steam are skipped by the Update loop.
                        bool ret = SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved);
                        if (ret)
                        {
                            ach.m_strName = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "name");
                            ach.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "desc");
                            Debug.Log(ach.m_eAchievementID.ToString() + "  " + ach.m_bAchieved.ToString() + "  " + ach.m_strName + "  " + ach.m_strDescription);
                        }
                        else
                        {
                            Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID.ToString() + "\nIs it registered in the Steam Partner site?");
                        }
                    }
                    // Server values replace the local counts; any local change not yet stored is
                    // lost here.
                    SteamUserStats.GetStat("CurrentLevel", out _currentLevel);
                    SteamUserStats.GetStat("FindedTargetCount", out _findedTargetCount);
                }
                else
                {
                    UnityEngine.Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
                }
            }
        }

        private void OnUserStatsStored(UserStatsStored_t pCallback)
        {
            // we may get callbacks for other games' stats arriving, ignore them
            if ((ulong)m_GameID == pCallback.m_nGameID)
            {
                if (EResult.k_EResultOK == pCallback.m_eResult)
                {
                    UnityEngine.Debug.Log("StoreStats - success");
                }
                else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
                {
                    // One or more stats we set broke a constraint. They've been reverted,
                    // and we should re-iterate the values now to keep in sync.
                    UnityEngine.Debug.Log("StoreStats - some failed to validate");
                    // Fake up a callback here so that we re-load the values.
                    UserStatsReceived_t callback = new UserStatsReceived_t();
                    callback.m_eResult = EResult.k_EResultOK;
                    callback.m_nGameID = (ulong)m_GameID;
                    // Calling the receive handler directly reloads achievements and both stats
                    // from the values Steam kept after the revert.
                    OnUserStatsReceived(callback);
                }
                else
                {
                    UnityEngine.Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
                }
            }
        }

        private void OnAchievementStored(UserAchievementStored_t pCallback)
        {
            // we may get callbacks for other games' stats arriving, ignore them
            if ((ulong)m_GameID == pCallback.m_nGameID)
            {
                // A max progress of zero is treated as a full unlock; any other value is logged as
                // progress with current and maximum.
                if (0 == pCallback.m_nMaxProgress)
                {
                    UnityEngine.Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
                }
                else
                {
                    UnityEngine.Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
                }
            }
        }
    }

}
