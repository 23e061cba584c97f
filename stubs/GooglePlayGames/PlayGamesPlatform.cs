// Stand-in for the Play Games sign-in and leaderboard service, which is not rebuilt: Activate
// makes it the platform behind UnityEngine.Social. A local player signs in at once; each
// leaderboard keeps the best score reported to it, and showing the boards prints them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalPlayer : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        LocalPlayer player = new LocalPlayer();
        SortedDictionary<string, long> boards = new SortedDictionary<string, long>();

        public static void Activate()
        {
            Social.Active = new PlayGamesPlatform();
        }

        public ILocalUser localUser { get { return player; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (player.authenticated)
            {
                boards[board] = boards.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
            }
            callback(player.authenticated);
        }

        public void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, long> board in boards)
            {
                Console.WriteLine("leaderboard " + board.Key + ": " + board.Value);
            }
        }
    }
}
