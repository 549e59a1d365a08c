/*
 * Platform layer for OneSignal push: log levels, registration, string tags, subscription, posting
 * and email sync.
 */
using System.Collections.Generic;

public interface OneSignalPlatform
{
    void SetLogLevel(OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);
    void RegisterForPushNotifications();
    void SendTag(string tagName, string tagValue);
    void SendTags(IDictionary<string, string> tags);
    /// <summary>
    /// GetTags and IdsAvailable return void, so their results must arrive through some other path.
    /// </summary>
    void GetTags();
    void DeleteTag(string key);
    void DeleteTags(IList<string> keys);
    void IdsAvailable();
    void SetSubscription(bool enable);
    void PostNotification(Dictionary<string, object> data);
    void SyncHashedEmail(string email);
    void PromptLocation();
}
