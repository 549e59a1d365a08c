using UnityEngine;

/// <summary>
/// The game scene's registry of the objects other scripts reach: set in the scene, only read.
/// </summary>
public class PrefabReferences : Singleton<PrefabReferences>
{
    public AdAdapter AdAdapter;
    public CarStatsDB CarStatsDB;
    public Transform Player;
    public LevelModeController LevelModeController;
    public CustomRankingManager CustomRankingManager;
    public GameSceneManager GameSceneManager;
    public IAPManager IAPManager;
}
