/*
 * Plain data holder pairing a game's name and id with a probability and a version string; the
 * constructor stores them unchecked.
 */
using UnityEngine;
using System;

public class GamesInfo {
	public GamesInfo(string gameName, string gameID, float probability, string version) {
        GameName = gameName;
        GameID = gameID;
        Probability = probability;
        Version = version;
    }
	public string GameName { get; set; }
    public string GameID { get; set; }
    public float Probability { get; set; }
    public string Version { get; set; }
}
