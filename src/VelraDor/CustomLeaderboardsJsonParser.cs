/*
 * Converts SimpleJSON nodes from the leaderboard server into LeaderboardInfo objects, either one
 * node at a time or a whole array at once. Both public methods route each node through
 * ParseRanking, which reads the entries array plus the time left, type, claimed flag and id under
 * fixed key names. Any exception while parsing makes the public method return null. As a result,
 * ParseMulti yields null for the whole array if a single item fails, rather than a partial list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

namespace VelraDor
{
    /// <summary>
    /// Wraps the list of leaderboards parsed from one array; the constructor gives an empty list,
    /// which ParseMulti then replaces.
    /// </summary>
    public class AllLeaderboardsInfo
    {
        public List<LeaderboardInfo> LeaderboardsInfo;

        public AllLeaderboardsInfo()
        {
            this.LeaderboardsInfo = new List<LeaderboardInfo>();
        }
    }

    public class CustomLeaderboardsJsonParser
    {
        private System.DateTime REFERENCE_TIME = new System.DateTime(2016,  1,  1,  0,  0,  0,  0, System.DateTimeKind.Utc);

        private const string ENTRY_NAME = "name";
        private const string ENTRY_SCORE = "score";
        private const string ENTRY_UID = "id";

        private const string LEADERBOARD_ENTRIES = "leaderboardEntries";
        private const string LEADERBOARD_TIME_LEFT = "leaderboardTimeLeft";
        private const string LEADERBOARD_TYPE = "leaderboardType";
        private const string IS_CLAIMED = "claimed";
        private const string LEADERBOARD_ID = "leaderboardId";

        public CustomLeaderboardsJsonParser()
        {       
        }

        public LeaderboardInfo Parse(JSONNode data)
        {
            try
            {
                LeaderboardInfo info = ParseRanking(data);
                return info;
            }
            catch(Exception e)
            {
                return null;
            }
        }

        public AllLeaderboardsInfo ParseMulti(JSONArray data)
        {
            try
            {
                AllLeaderboardsInfo info = new AllLeaderboardsInfo();
                info.LeaderboardsInfo = ParseRankings(data);
                return info;
            }
            catch(Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps the array's order and has no catch of its own, so one failing item throws out to
        /// ParseMulti.
        /// </summary>
        private List<LeaderboardInfo> ParseRankings(JSONArray data)
        {
            List<LeaderboardInfo> response = new List<LeaderboardInfo>();
            for(int i = 0; i < data.Count; i++)
            {
                JSONNode item = data.AsArray[i];
                LeaderboardInfo tempInfo = ParseRanking(item);
                response.Add(tempInfo);
            }
            return response;
        }

        private LeaderboardInfo ParseRanking(JSONNode data) 
        {
            LeaderboardInfo info = new LeaderboardInfo();

            List<LeaderboardEntry> entries = new List<LeaderboardEntry>();
            // Each element yields one LeaderboardEntry from its name, integer score and id, in
            // array order.
            for(int i = 0; i < data[LEADERBOARD_ENTRIES].Count; i++)
            {
                JSONNode item = data[LEADERBOARD_ENTRIES].AsArray[i];
                entries.Add(new LeaderboardEntry(item[ENTRY_NAME].Value, 
                                                 item[ENTRY_SCORE].AsInt, 
                                                 item[ENTRY_UID].Value));
            }

            info.entries = entries;
            // The time left arrives as an integer and goes through SetLeaderboardTimeLeft instead
            // of being stored directly.
            info.SetLeaderboardTimeLeft(data[LEADERBOARD_TIME_LEFT].AsInt);
            info.type = data[LEADERBOARD_TYPE].Value;
            info.isClaimed = data[IS_CLAIMED].AsBool;
            info.leaderboardID = data[LEADERBOARD_ID];

            return info;
        }
    }
}
