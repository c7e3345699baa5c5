// Stand-in for Google Play Games services (GooglePlayGames): a local player signed in, scores and achievements kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

        bool m_blnAuthenticated;
        Dictionary<string, long> m_dicBestScores = new Dictionary<string, long>();
        List<string> m_lstAchievements = new List<string>();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> objCallback)
        {
            // Sign-in always succeeds at once, with no prompt, unlike Play Games, which can fail
            // or wait on the player.
            m_blnAuthenticated = true;
            objCallback(true);
        }

        public bool IsAuthenticated()
        {
            return m_blnAuthenticated;
        }

        /// <summary>
        /// Keeps the best score per board.
        /// </summary>
        public void ReportScore(long lngScore, string strBoardID, Action<bool> objCallback)
        {
            if (m_blnAuthenticated && (!m_dicBestScores.TryGetValue(strBoardID, out long lngBest) || lngScore > lngBest))
            {
                m_dicBestScores[strBoardID] = lngScore;
            }

            objCallback(m_blnAuthenticated);
        }

        /// <summary>
        /// Records an achievement, logging it the first time only.
        /// </summary>
        public void ReportProgress(string strAchievementID, double dblProgress, Action<bool> objCallback)
        {
            // The progress value is not read, so any report unlocks the achievement.
            if (m_blnAuthenticated && !m_lstAchievements.Contains(strAchievementID))
            {
                m_lstAchievements.Add(strAchievementID);
                Debug.Log("achievement unlocked: " + strAchievementID);
            }

            objCallback(m_blnAuthenticated);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("achievements: " + string.Join(", ", m_lstAchievements));
        }

        public void ShowLeaderboardUI(string strBoardID)
        {
            Debug.Log("leaderboard " + strBoardID + ": " + (m_dicBestScores.TryGetValue(strBoardID, out long lngBest) ? lngBest.ToString() : "no score"));
        }

        internal static void Reset()
        {
            Instance = new PlayGamesPlatform();
        }
    }
}
