// Stand-in for the Play Games plug-in (GooglePlayGames): a local player who signs in and out, scores
// kept per leaderboard id, and the types that the SDK fragments in src/GooglePlayGames name.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        bool signedIn;

        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Instance ??= new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;

        /// <summary>
        /// Sign-in here always succeeds and calls back at once with true, while the plug-in signs
        /// in through Google Play Games and can fail.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            Debug.Log("Play Games: signed in");
            callback(true);
        }

        public bool IsAuthenticated() => signedIn;

        public void SignOut()
        {
            signedIn = false;
            Debug.Log("Play Games: signed out");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn)
                scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            Debug.Log(signedIn ? "Play Games: score " + score + " posted to " + board : "Play Games: score refused, not signed in");
            callback(signedIn);
        }

        /// <summary>
        /// This only logs the best kept score, while the plug-in opens a leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI(string board) => Debug.Log("Play Games: leaderboard " + board + ": " + (scores.TryGetValue(board, out long best) ? best.ToString() : "no score"));
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() => this;

            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }

    public enum ResponseStatus { Success }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }

    public class TurnBasedMatch { }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public class EndpointDetails { }
}
