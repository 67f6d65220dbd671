// Stand-in for the Unity engine's Game Center access (UnityEngine.Social, UnityEngine.SocialPlatforms): every call
// prints what it did and its callback answers success. Not the engine: just enough for the game's scripts to run here.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool underage { get; }
    }

    public interface IScore
    {
    }

    public interface ILeaderboard
    {
        string id { get; set; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            /// <summary>
            /// These values are fixed here whether or not Authenticate has run. Unity reports the
            /// signed-in platform account instead.
            /// </summary>
            public string userName { get { return "Player"; } }
            public string id { get { return "0"; } }
            public bool underage { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social: signed in");
                if (callback != null) callback(true);
            }
        }

        private sealed class Leaderboard : ILeaderboard
        {
            public string id { get; set; }
        }

        private static readonly ILocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social: reported score " + score + " to " + board);
            if (callback != null) callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social: reported achievement " + achievementID + " at " + progress + "%");
            if (callback != null) callback(true);
        }

        public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            Debug.Log("Social: loaded scores of " + leaderboardID);
            // The callback always gets an empty array here. Unity hands it the scores the platform
            // holds for the board.
            if (callback != null) callback(new IScore[0]);
        }

        public static ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard();
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social: leaderboard shown");
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social: achievements shown");
        }
    }
}
