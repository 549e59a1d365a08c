// Leaderboard server stand-in: the custom leaderboards server that VelraDor.LeaderboardsProtocolImp talks to, in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

/// <summary>
/// Usage: LeaderboardServer http://127.0.0.1:5080 salt [daySeconds]
/// Takes form posts (message, messageId, signature); message is "key:value" pairs joined by commas.
/// One daily and one weekly board run at a time; a daily board lasts daySeconds (default 86400), a weekly
/// board seven times that. A board keeps each user's best score.
/// </summary>
public static class Program
{
    private class User
    {
        public string Name;
    }

    private class Board
    {
        public string Id;
        public string Type;
        public long End;
        public Dictionary<string, int> Scores = new Dictionary<string, int>();
        public HashSet<string> Claimed = new HashSet<string>();
    }

    private static readonly string[] paths = { "createuser", "updateuser", "joinleaderboard", "reportscore", "readleaderboard", "claimreward" };

    private static string salt;
    private static long daySeconds = 86400;
    private static Dictionary<string, User> users = new Dictionary<string, User>();
    private static Dictionary<string, Board> boards = new Dictionary<string, Board>();

    public static void Main(string[] args)
    {
        string address = args[0].EndsWith("/") ? args[0] : args[0] + "/";
        salt = args[1];
        if (args.Length > 2)
        {
            daySeconds = long.Parse(args[2]);
        }

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(address);
        listener.Start();
        Console.WriteLine("Leaderboard server listening on " + address);

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            Dictionary<string, string> form = ParsePairs(body, '&', '=', true);
            string path = context.Request.Url.AbsolutePath.Trim('/');

            string answer = Handle(path, form);
            Console.WriteLine("/" + path + " " + (form.ContainsKey("message") ? form["message"] : "") + " -> " + (answer ?? "404"));

            if (answer == null)
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                continue;
            }

            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    private static string Handle(string path, Dictionary<string, string> form)
    {
        if (!paths.Contains(path))
        {
            return null;
        }

        string message;
        string messageId;
        string signature;
        form.TryGetValue("message", out message);
        form.TryGetValue("messageId", out messageId);
        form.TryGetValue("signature", out signature);
        if (message == null || messageId == null || signature != Hash(salt + message + messageId))
        {
            return Status("NOT_LEGIT");
        }

        Dictionary<string, string> m = ParsePairs(message, ',', ':', false);
        string userId = Get(m, "userId");
        User user;
        users.TryGetValue(userId, out user);
        Board board = null;
        if (m.ContainsKey("leaderboardId"))
        {
            boards.TryGetValue(m["leaderboardId"], out board);
        }

        switch (path)
        {
            case "createuser":
                if (user != null)
                {
                    return Status("USER_ALREADY_EXISTS");
                }
                users.Add(userId, new User { Name = Get(m, "name") });
                return Status("OK");

            case "updateuser":
                if (user == null)
                {
                    return Status("ERROR");
                }
                user.Name = Get(m, "name");
                return Status("OK");

            case "joinleaderboard":
                string type = Get(m, "leaderboardType");
                if (type != "daily" && type != "weekly")
                {
                    return Status("LEADERBOARD_NOT_FOUND");
                }
                if (user == null)
                {
                    return Status("ERROR");
                }
                board = CurrentBoard(type);
                if (!board.Scores.ContainsKey(userId))
                {
                    board.Scores.Add(userId, 0);
                }
                return Info(board, userId);

            case "reportscore":
                if (board == null || TimeLeft(board) == 0)
                {
                    return Status("LEADERBOARD_NOT_FOUND");
                }
                if (user == null)
                {
                    return Status("ERROR");
                }
                int score = int.Parse(Get(m, "score"));
                int best;
                board.Scores.TryGetValue(userId, out best);
                board.Scores[userId] = Math.Max(best, score);
                return Info(board, userId);

            case "readleaderboard":
                if (board == null)
                {
                    return Status("LEADERBOARD_NOT_FOUND");
                }
                return Info(board, userId);

            case "claimreward":
                if (board == null)
                {
                    return Status("LEADERBOARD_NOT_FOUND");
                }
                // Only a member of a finished board may claim, once.
                if (TimeLeft(board) > 0 || !board.Scores.ContainsKey(userId) || !board.Claimed.Add(userId))
                {
                    return Status("NOT_CLAIM");
                }
                return Status("OK");
        }

        return null;
    }

    /// <summary>
    /// The board of the running period; ids look like "daily-20123".
    /// </summary>
    private static Board CurrentBoard(string type)
    {
        long length = type == "daily" ? daySeconds : daySeconds * 7;
        long period = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / length;
        string id = type + "-" + period;

        Board board;
        if (!boards.TryGetValue(id, out board))
        {
            board = new Board { Id = id, Type = type, End = (period + 1) * length };
            boards.Add(id, board);
        }
        return board;
    }

    private static long TimeLeft(Board board)
    {
        return Math.Max(0, board.End - DateTimeOffset.UtcNow.ToUnixTimeSeconds());
    }

    private static string Info(Board board, string userId)
    {
        var entries = board.Scores
            .OrderByDescending(s => s.Value)
            .Select(s => new { name = users[s.Key].Name, score = s.Value, id = s.Key });

        return JsonSerializer.Serialize(new
        {
            responseStatus = "OK",
            leaderboardInfo = new
            {
                leaderboardEntries = entries,
                leaderboardTimeLeft = TimeLeft(board),
                leaderboardType = board.Type,
                claimed = board.Claimed.Contains(userId),
                leaderboardId = board.Id
            }
        });
    }

    private static string Status(string status)
    {
        return "{\"responseStatus\":\"" + status + "\"}";
    }

    /// <summary>
    /// Same as the client's CustomLeaderboardsProtocolHash: SHA-256 of the UTF-8 text, lowercase hex.
    /// </summary>
    private static string Hash(string text)
    {
        return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
    }

    private static string Get(Dictionary<string, string> pairs, string key)
    {
        string value;
        return pairs.TryGetValue(key, out value) ? value : "";
    }

    private static Dictionary<string, string> ParsePairs(string text, char separator, char assign, bool urlEncoded)
    {
        Dictionary<string, string> pairs = new Dictionary<string, string>();
        foreach (string pair in text.Split(separator, StringSplitOptions.RemoveEmptyEntries))
        {
            int at = pair.IndexOf(assign);
            string key = at < 0 ? pair : pair.Substring(0, at);
            string value = at < 0 ? "" : pair.Substring(at + 1);
            pairs[urlEncoded ? WebUtility.UrlDecode(key) : key] = urlEncoded ? WebUtility.UrlDecode(value) : value;
        }
        return pairs;
    }
}
