using System.Collections;
using System.Net.NetworkInformation;

/// <summary>
/// Whether the device has a network connection: checked when the object wakes and again every few
/// seconds of real time.
/// </summary>
public class NetworkChecker : Singleton<NetworkChecker>
{
    private const float CHECK_INTERVAL = 5f;

    private bool isConnectedToInternet;

    public bool p_isConnectedToInternet
    {
        get { return isConnectedToInternet; }
    }

    protected override void Awakened()
    {
        StartCoroutine(CheckConnection());
    }

    private IEnumerator CheckConnection()
    {
        while (true)
        {
            isConnectedToInternet = NetworkInterface.GetIsNetworkAvailable();
            yield return CommonMethods.WaitForUnscaledSeconds(CHECK_INTERVAL);
        }
    }
}
