/*
 * Holds an empty Start method and an empty static handler that takes an
 * OSNotificationOpenedResult.
 */
using UnityEngine;

public class PushNotificationAdapter : MonoBehaviour
{
    private void Start()
    {
    }

    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }
}
