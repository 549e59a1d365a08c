/*
 * Reads the Android default locale through JNI calls to java.util.Locale.getDefault, returning
 * either its language or its country code.
 */
using UE = UnityEngine;

public class LangAndroidProxy {
    public string GetDeviceLocale() {
        // The using blocks dispose the Java class and object handles when each call returns.
        using (UE.AndroidJavaClass jc = new UE.AndroidJavaClass ("java.util.Locale")) {
            // The default locale is fetched on every call, so a locale change shows up on the next
            // call.
            using (UE.AndroidJavaObject jo = jc.CallStatic<UE.AndroidJavaObject> ("getDefault")) {
                 var language = jo.Call<string> ("getLanguage");
                 var country = jo.Call<string> ("getCountry");
                 return language;
            }
        }
    }
    public string GetDeviceCountryCode() {
        using (UE.AndroidJavaClass jc = new UE.AndroidJavaClass ("java.util.Locale")) {
            using (UE.AndroidJavaObject jo = jc.CallStatic<UE.AndroidJavaObject> ("getDefault")) {
                 var language = jo.Call<string> ("getLanguage");
                 var country = jo.Call<string> ("getCountry");
                 // getCountry may return an empty string when the locale has no region.
                 return country;
            }
        }
    }
}
