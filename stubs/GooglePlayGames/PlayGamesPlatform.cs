// Stand-in for Google Play Games (GooglePlayGames): the sign-in service behind Social. Authenticate
// signs in a local player with no account; scores and achievement progress reported while signed
// in are kept in memory (ReportedScores, ReportedProgress) and printed; the Show*UI calls print
// what was reported. Every answer comes at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        // The best score reported per leaderboard id, as the board keeps it.
        public static readonly Dictionary<string, long> ReportedScores = new Dictionary<string, long>();

        // The highest progress (percent, 100 = unlocked) reported per achievement id.
        public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();

        /// <summary>
        /// Nothing in this stub reads this flag, so unlike Google Play Games it turns no extra
        /// logging on.
        /// </summary>
        public static bool DebugLogEnabled { get; set; }

        private readonly LocalUser user;
        private readonly PlayGamesClientConfiguration configuration;

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            this.configuration = configuration;
            user = new LocalUser();
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform(new PlayGamesClientConfiguration());
                }
                return instance;
            }
        }

        // A new client: nobody is signed in until Authenticate.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>
        /// Signs in at once with no account and always calls back true, unlike Google Play Games,
        /// which runs a sign-in flow and can report failure.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            if (!user.authenticated)
            {
                user.authenticated = true;
                Debug.Log("[PlayGames] signed in a local player (no account)" + (configuration.IsEnablingSavedGames ? ", saved games on" : ""));
            }
            if (callback != null)
            {
                callback(true);
            }
        }

        public void Authenticate(ILocalUser unused, Action<bool> callback)
        {
            Authenticate(callback);
        }

        /// <summary>
        /// Scores are only kept in ReportedScores and logged here, where Google Play Games sends
        /// them to its servers.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                long best;
                if (!ReportedScores.TryGetValue(board, out best) || score > best)
                {
                    ReportedScores[board] = score;
                }
                Debug.Log("[PlayGames] score " + score + " reported to " + board);
            }
            else
            {
                Debug.Log("[PlayGames] score " + score + " for " + board + " refused: not signed in");
            }
            if (callback != null)
            {
                callback(ok);
            }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                double known;
                if (!ReportedProgress.TryGetValue(achievementID, out known) || progress > known)
                {
                    ReportedProgress[achievementID] = progress;
                }
                Debug.Log("[PlayGames] achievement " + achievementID + " progress " + Percent(progress) + " reported");
            }
            else
            {
                Debug.Log("[PlayGames] achievement " + achievementID + " refused: not signed in");
            }
            if (callback != null)
            {
                callback(ok);
            }
        }

        /// <summary>
        /// Only logs what was reported, where Google Play Games opens its own achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            if (!user.authenticated)
            {
                Debug.Log("[PlayGames] achievements not shown: not signed in");
                return;
            }
            Debug.Log("[PlayGames] achievements (" + ReportedProgress.Count + " reported):");
            foreach (KeyValuePair<string, double> p in ReportedProgress)
            {
                Debug.Log("  " + p.Key + ": " + (p.Value >= 100 ? "unlocked" : Percent(p.Value)));
            }
        }

        public void ShowLeaderboardUI()
        {
            if (!user.authenticated)
            {
                Debug.Log("[PlayGames] leaderboards not shown: not signed in");
                return;
            }
            Debug.Log("[PlayGames] leaderboards (" + ReportedScores.Count + " reported):");
            foreach (KeyValuePair<string, long> s in ReportedScores)
            {
                Debug.Log("  " + s.Key + ": " + s.Value);
            }
        }

        private static string Percent(double progress)
        {
            return progress.ToString("0.##", CultureInfo.InvariantCulture) + "%";
        }

        // Social.localUser: its Authenticate goes to the active platform, as Unity's does.
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                Social.Active.Authenticate(this, callback);
            }
        }
    }
}
