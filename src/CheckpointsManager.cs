/*
 * Decides whether the selected car starts at its checkpoint world. That needs a per-car flag in
 * PlayerPrefs plus either time left on the shared checkpoint timer or a VIP account. The result is
 * cached by RecalculateIsCheckpointActive, which runs on Start, so callers must recalculate after
 * changing the flag, the timer or the selected car.
 */
using UnityEngine;

public class CheckpointsManager : MonoBehaviour
{
    private bool isCheckpointActiveForSelectedCar;



    private void Start()
    {
        RecalculateIsCheckpointActive();
    }

    #region Active

    public int GetStartWorldIDForSelectedCar()
    {
        // Any non-null game mode starts at world 0, even when a checkpoint is active.
        return isCheckpointActiveForSelectedCar && GameplayManager.CurrentGameMode == null
            ? PrefabReferences.Instance.CarStatsDB.GetCarStats(PlayerPrefsAdapter.SelectedCar).startWorld
            : 0;
    }

    public bool GetIsCheckpointActiveForSelectedCar()
    {
        return isCheckpointActiveForSelectedCar;
    }

    public bool IsCheckpointTimeLeft()
    {
        return GetCheckpointEnabledTimeSpan().TotalMinutes > 0;
    }

    public void SetCheckpointActivatedTimeNow()
    {
        PlayerPrefsAdapter.CheckpointEnabledDateTime = System.DateTime.Now;
    }

    public System.TimeSpan GetCheckpointEnabledTimeSpan()
    {
        // Remaining time is activation plus duration minus now. Activated 10 minutes ago with a
        // 30-minute duration, 20 minutes remain; a negative result means no time left.
        var cpTime = PlayerPrefsAdapter.CheckpointEnabledDateTime - System.DateTime.Now;
        cpTime = cpTime.Add(System.TimeSpan.FromMinutes(GTMParameters.CheckpointDuration));
        return cpTime;
    }
    #endregion

    public bool GetIsCheckpointActivated(CarDefinitions.CarEnum carEnum)
    {
        // A missing key reads as 0, so a car counts as not activated by default.
        return System.Convert.ToBoolean(PlayerPrefs.GetInt(GetPrefsName(carEnum)));
    }

    public void SetIsCheckpointActivated(CarDefinitions.CarEnum carEnum, bool value)
    {
        PlayerPrefs.SetInt(GetPrefsName(carEnum), System.Convert.ToInt32(value));
    }

    public void RecalculateIsCheckpointActive()
    {
        isCheckpointActiveForSelectedCar = GetIsCheckpointActivated(PlayerPrefsAdapter.SelectedCar) && (IsCheckpointTimeLeft() || VIP.IsVIPAccount);
    }

    private string GetPrefsName(CarDefinitions.CarEnum carEnum)
    {
        return "IS_CHECKPOINT_ACTIVATED-" + carEnum.ToString();
    }
}
