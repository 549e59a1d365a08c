/*
 * Logs analytics for a main-screen prompt: shown on Start, then entered for the first card opening
 * and entered-again for later ones.
 */
using UnityEngine;
using SelbeDor;
using UE = UnityEngine;

public class VelraDorOpenToEnterReporter : MonoBehaviour
{
    /// <summary>
    /// Per instance, so a new instance logs entered again.
    /// </summary>
    bool wasOpened;

    void Start()
    {
        VelraDor.MainScreenShowToEnter.Showed.LogEvent();
    }
    
    public void ReportCardOpened(){
        if (!wasOpened) {
            wasOpened = true;
            VelraDor.MainScreenShowToEnter.Entered.LogEvent();
        } else {
            VelraDor.MainScreenShowToEnter.EnteredAgain.LogEvent();
        }
    }
}
