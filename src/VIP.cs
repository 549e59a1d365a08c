/*
 * Marks or checks VIP status by saving a fixed control code through an AntiHackInt named "VIP" and
 * later comparing the loaded value with that code.
 */
using UnityEngine;

public class VIP  {
    private static string VIP_NAME = "VIP";
    private static int NO_ADS__CONTROL_CODE = 7743;


    public static bool IsVIPAccount {
        get {
            AntiHackInt antiHackInt = new AntiHackInt (VIP_NAME);
            antiHackInt.LoadFromPrefs ();

            return antiHackInt.p_value == NO_ADS__CONTROL_CODE;
        }
    }

    public static void SetAccountAsVIP () {
        AntiHackInt antiHackInt = new AntiHackInt (VIP_NAME);
        antiHackInt.p_value = NO_ADS__CONTROL_CODE;
        antiHackInt.SaveToPrefs ();
    }
}
