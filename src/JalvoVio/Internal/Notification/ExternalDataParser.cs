using UnityEngine;
using JalvoVio.Internal.Notification;
using System.Collections.Generic;
using System.Globalization;
using SimpleJSON;

/// <summary>
/// Класс получает json Playfab и данные GTM и выбирает значения для необходимых настроек.
/// </summary>
namespace JalvoVio.Internal.Notification
{
	public class ExternalDataParser {

		public class NotificationInfo {
			public int time;
			public string title;
			public string message;
			public bool useSound;
		}

		public class ScheduledNotification {
			public string uniqueKey;
			public int timestamp;
			public string appId;
			public string title;
			public string message;
		}

		public class ReminderNotification {
			public string title;
			public string message;
			public bool useSound;
		}

		private const int SECOND = 1;
		private const int MINUTE = 60;
		private const int HOUR = 3600;
		private const int DAY = 86400;

		private List<NotificationInfo> notificationInfos;
		private ScheduledNotification scheduledNotification;
		private ReminderNotification reminderNotification;

		private ILocalNotificationPerGame gameConcreteInterface;

		public ExternalDataParser(string countryCode, string jsonStrFromPlayfab, string dataFromGtm, ILocalNotificationPerGame gameInterface) {
			notificationInfos = new List<NotificationInfo>();

			gameConcreteInterface = gameInterface;

			if (string.IsNullOrEmpty(jsonStrFromPlayfab) || string.IsNullOrEmpty(dataFromGtm) || string.IsNullOrEmpty(countryCode)) {
				Debug.Log("Parse problem1 (not configured) : " + string.IsNullOrEmpty(jsonStrFromPlayfab) + " : " + string.IsNullOrEmpty(dataFromGtm) + string.IsNullOrEmpty(countryCode));
				return;
			}

			JSONNode cachedPlayfabJson = JSON.Parse(jsonStrFromPlayfab);

			string[] datas = dataFromGtm.Split(';');

			foreach (string data in datas) {
				string[] pairs = data.Split('-');

				if (pairs.Length != 2) {
					Debug.LogWarning("Parse problem2");
					continue;
				}

				NotificationInfo info = CreateInfoForParams(countryCode, pairs[0], pairs[1], cachedPlayfabJson);
				if (info != null) {
					notificationInfos.Add(info);
				}
			}


			scheduledNotification = CreateScheduledNotification(countryCode, cachedPlayfabJson);
			reminderNotification = CreateReminderNotification(countryCode, cachedPlayfabJson);
		}

		public List<NotificationInfo> GetNotificationList() {
			return notificationInfos;
		}

		public ScheduledNotification GetScheduledNotification() {
			return scheduledNotification;
		}

		public ReminderNotification GetReminderNotification() {
			return reminderNotification;
		}

		private ReminderNotification CreateReminderNotification(string countryCode, JSONNode jsonNode) {
			bool ok;
			int i = 1;
			List<ReminderNotification> list = new List<ReminderNotification>();
			do {
				JSONNode temp = null;
				if (jsonNode["reminder" + i + "_" + countryCode.ToUpper()] != null) {
					temp = jsonNode["reminder" + i + "_" + countryCode.ToUpper()];
				} else if (jsonNode["reminder" + i] != null) {
					temp = jsonNode["reminder" + i];
				}

				if (temp != null && temp["title"] != null && temp["message"] != null) {
					bool useSound = temp["sound_off"] == null || !temp["sound_off"].AsBool;
					list.Add(new ReminderNotification() { title = temp["title"].Value, message = temp["message"], useSound = useSound });
					ok = true;
				} else {
					ok = false;
				}
				i++;
			} while (ok);

			if (list.Count > 0) {
				return list[Random.Range(0, list.Count)];
			}
			return null;
		}

		private ScheduledNotification CreateScheduledNotification(string countryCode, JSONNode jsonNode) {

			string platform = string.Empty;
#if UNITY_ANDROID
			platform = "android";
#endif
			JSONNode temp = null;
			if (jsonNode["scheduled_" + countryCode.ToUpper()] != null) {
				temp = jsonNode["scheduled_" + countryCode.ToUpper()];
			} else if (jsonNode["scheduled"] != null) {
				temp = jsonNode["scheduled"];
			}

			if (temp != null
				&& temp["unique_key"] != null
				&& temp["timestamp"] != null
				&& temp["appid_" + platform] != null 
				&& temp["title_" + platform] != null
				&& temp["message_" + platform] != null) {
				return new ScheduledNotification() {
					uniqueKey = temp["unique_key"].Value,
							timestamp = temp["timestamp"].AsInt,
							appId = temp["appid_" + platform].Value,
							title = temp["title_" + platform].Value,
							message = temp["message_" + platform].Value
				};
			}
			return null;
		}

		private NotificationInfo CreateInfoForParams(string countryCode, string notificationId, string timeModifierString, JSONNode cachedPlayfabJson) {

			string parameterKey = null;
			if (cachedPlayfabJson[notificationId + "_" + countryCode.ToUpper()] != null) {
				parameterKey = notificationId + "_" + countryCode.ToUpper();
			} else if (cachedPlayfabJson[notificationId] != null) {
				parameterKey = notificationId;
			} else {
				Debug.LogWarning("Pair Not Found for " + notificationId + " result " + cachedPlayfabJson[notificationId + "_" + countryCode.ToUpper()].Value + " : " + cachedPlayfabJson["n1"].Value + " pure json " + cachedPlayfabJson.ToString());
			}

			if (parameterKey != null) {
				NotificationInfo info = jsonToInfo(cachedPlayfabJson[parameterKey], cachedPlayfabJson[notificationId + "_conditions"], timeModifierString);
				if (info != null) {
					return info;
				}
			}
			return null;
		}

		private NotificationInfo jsonToInfo(JSONNode jsonNode, JSONNode jsonConditions, string timeModifierString) {
			NotificationInfo info = new NotificationInfo();

			var timeModifier = 0.0f;
			if (!float.TryParse (timeModifierString, NumberStyles.Float, CultureInfo.InvariantCulture, out timeModifier)) {
				Debug.LogWarning ("Cannot Parse float");
				return null;
			}

			info.time = (int)(timeModifier * DAY);
			info.useSound = (jsonNode["sound_off"] == null || !jsonNode["sound_off"].AsBool);

			if (gameConcreteInterface.IsNotificationAllowed(jsonConditions)) {
				info.message = jsonNode["message"] != null ? gameConcreteInterface.GetRealMessage(jsonNode["message"].Value) : string.Empty;
				info.title = jsonNode["title"] != null ? jsonNode["title"].Value : string.Empty;

			} else if (jsonNode["message_else"] != null) {

				if (jsonNode["title_else"] != null) {
					info.title = jsonNode["title_else"].Value;
				} else {
					info.title = jsonNode["title"] != null ? jsonNode["title"].Value : string.Empty;
				}

				info.message = gameConcreteInterface.GetRealMessage(jsonNode["message_else"].Value);
			} else {
				return null;
			}
			return info;
		}
	}
}
