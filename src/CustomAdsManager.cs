using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Cross-promotion of the studio's other games: picks by probability the game the button ad and
/// the one the full-screen ad promote, among the games whose pictures are already downloaded
/// under persistentDataPath/&lt;GameName&gt;/ (e.g. Icon.png, FullScreen.png).
/// </summary>
public class CustomAdsManager : MonoBehaviour
{
    // Prefix of the content keys; the ad screens strip it to get the file's path.
    private const string CONTENT_ROOT = "CustomAds";

    // Promoted games as "name,package id,probability,version" records separated by ';'.
    [SerializeField] private string promotedGames = "";

    // Downloaded content: key "CustomAds/<GameName>/<file>" -> the file's path.
    public List<KeyValuePair<string, string>> contentList = new List<KeyValuePair<string, string>>();

    private readonly List<GamesInfo> games = new List<GamesInfo>();

    public string ButtonAdsGameName { get; private set; }
    public string FullScreenAdsGameName { get; private set; }

    private void Awake()
    {
        ReadPromotedGames();
        FindDownloadedContent();
        ButtonAdsGameName = PickGame("Icon");
        FullScreenAdsGameName = PickGame("FullScreen");
    }

    /// <summary>
    /// No cross-promotion for a VIP (no-ads) account or without downloaded pictures.
    /// </summary>
    public bool CanShowAds()
    {
        return contentList.Count > 0 && !VIP.IsVIPAccount;
    }

    public string GetButtonGameId()
    {
        return games.Find(game => game.GameName == ButtonAdsGameName).GameID;
    }

    public string GetFullScreenGameId()
    {
        return games.Find(game => game.GameName == FullScreenAdsGameName).GameID;
    }

    private void ReadPromotedGames()
    {
        foreach (string record in promotedGames.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            string[] fields = record.Split(',');
            games.Add(new GamesInfo(fields[0].Trim(), fields[1].Trim(), float.Parse(fields[2], CultureInfo.InvariantCulture), fields[3].Trim()));
        }
    }

    private void FindDownloadedContent()
    {
        foreach (GamesInfo game in games)
        {
            string folder = Path.Combine(Application.persistentDataPath, game.GameName);
            if (!Directory.Exists(folder))
            {
                continue;
            }
            foreach (string file in Directory.GetFiles(folder))
            {
                string key = CONTENT_ROOT + "/" + game.GameName + "/" + Path.GetFileName(file);
                contentList.Add(new KeyValuePair<string, string>(key, file));
            }
        }
    }

    /// <summary>
    /// A game with a picture of that kind, chosen with its probability as weight; null if none.
    /// </summary>
    private string PickGame(string kind)
    {
        List<GamesInfo> candidates = games.FindAll(game => contentList.Exists(item => item.Key.Contains(game.GameName) && item.Key.Contains(kind)));
        float total = 0f;
        foreach (GamesInfo game in candidates)
        {
            total += game.Probability;
        }

        float roll = Random.Range(0f, total);
        foreach (GamesInfo game in candidates)
        {
            roll -= game.Probability;
            if (roll <= 0f)
            {
                return game.GameName;
            }
        }
        return null;
    }
}
