/*
 * Gets the iOS device locale and country code from native functions, with the same public methods
 * as the Android proxy.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class LangIosProxy {
	
	/// <summary>
	/// __Internal binds to code statically linked into the iOS app.
	/// </summary>
	[DllImport("__Internal")]
	private static extern string _GetDeviceCountryCode();

	[DllImport("__Internal")]
	private static extern string _GetDeviceLocale();
	
	public string GetDeviceCountryCode() {
        return _GetDeviceCountryCode();
    }

	public string GetDeviceLocale() {
        return _GetDeviceLocale();
    }
}
