// Stand-in for the Google Play Games plug-in (sign-in and leaderboards). The player is never signed
// in: Authenticate and ReportScore call back false, ShowLeaderboardUI shows nothing. Every request is
// logged with Debug.Log, and reported scores are kept in PlayGamesPlatform.ReportedScores for tests.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesLocalUser
    {
        // Never true: this stand-in cannot sign in.
        public bool authenticated { get { return false; } }
    }

    public class PlayGamesPlatform
    {
        // Kept for the caller; requests are logged either way.
        public static bool DebugLogEnabled;

        // Every ReportScore request in order, as (board, score); tests read (and may clear) it.
        public static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();

        static PlayGamesPlatform instance;

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            Debug.Log("PlayGamesPlatform.InitializeInstance");
            if (instance == null)
                instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Debug.Log("PlayGamesPlatform.Activate");
            return Instance;
        }

        public PlayGamesLocalUser localUser { get { return user; } }

        public void Authenticate(Action<bool> callback, bool silent)
        {
            Debug.Log("PlayGamesPlatform.Authenticate silent=" + silent + ": not signed in");
            if (callback != null)
                callback(false);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("PlayGamesPlatform.ShowLeaderboardUI: not signed in, nothing shown");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("ReportScore " + board + " " + score);
            ReportedScores.Add(new KeyValuePair<string, long>(board, score));
            if (callback != null)
                callback(false);
        }
    }
}
