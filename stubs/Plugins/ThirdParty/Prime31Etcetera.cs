// Stands in for Prime31's Etcetera Android plug-in (EtceteraAndroid, EtceteraAndroidManager) and Prime31.Utils: local state only, nothing shown or sent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Local notifications, the photo and album pickers, image helpers and the store review page.
/// There is no device here: notifications are only kept in a table, a picker answers cancelled,
/// the review page is not opened.
/// </summary>
public class EtceteraAndroid
{
	// A scheduled local notification as kept by the stand-in.
	private class Notification
	{
		public int id;
		public DateTime fireTime;
		public string title;
		public string subtitle;
		public string tickerText;
		public string extraData;
		public string smallIcon;
		public string largeIcon;
	}

	private static int s_nextNotificationId = 1;
	private static readonly Dictionary<int, Notification> s_notifications = new Dictionary<int, Notification>();

	/// <summary>Schedules a notification secondsFromNow seconds ahead and returns its id (used to cancel it).</summary>
	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, string smallIcon, string largeIcon)
	{
		Notification notification = new Notification();
		notification.id = s_nextNotificationId++;
		notification.fireTime = DateTime.Now.AddSeconds(secondsFromNow);
		notification.title = title;
		notification.subtitle = subtitle;
		notification.tickerText = tickerText;
		notification.extraData = extraData;
		notification.smallIcon = smallIcon;
		notification.largeIcon = largeIcon;
		s_notifications[notification.id] = notification;
		return notification.id;
	}

	/// <summary>Cancels the notification with that id; an unknown id (such as -1) does nothing.</summary>
	public static void cancelNotification(int notificationId)
	{
		s_notifications.Remove(notificationId);
	}

	public static void cancelAllNotifications()
	{
		s_notifications.Clear();
	}

	/// <summary>There is no store app here: nothing is opened.</summary>
	public static void openReviewPageInPlayStore(bool openedFromAppStoreReviewPrompt)
	{
		Debug.Log("EtceteraAndroid: no store app on this machine, the review page is not opened.");
	}

	/// <summary>There is no album here: answers albumChooserCancelledEvent on the next frame.</summary>
	public static void promptForPictureFromAlbum(string name)
	{
		PluginCallbacks.Post(EtceteraAndroidManager.RaiseAlbumChooserCancelled);
	}

	/// <summary>There is no camera here: answers photoChooserCancelledEvent on the next frame.</summary>
	public static void promptToTakePhoto(string name)
	{
		PluginCallbacks.Post(EtceteraAndroidManager.RaisePhotoChooserCancelled);
	}

	/// <summary>
	/// Meant to scale the image file in place by scale; the stand-in decodes no image files, so a
	/// scale of 1 (what the game asks) and any other leave the file as it is.
	/// </summary>
	public static void scaleImageAtPath(string path, float scale)
	{
	}

	/// <summary>Loads the image file at path into a new texture; null when the file is missing.</summary>
	public static Texture2D textureFromFileAtPath(string filePath)
	{
		if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
		{
			return null;
		}
		Texture2D texture = new Texture2D(1, 1, TextureFormat.RGB24, false);
		texture.LoadImage(File.ReadAllBytes(filePath));
		return texture;
	}
}

/// <summary>The Etcetera pickers' answers, as events.</summary>
public class EtceteraAndroidManager : MonoBehaviour
{
	/// <summary>Carries the path of the chosen image.</summary>
	public static event Action<string> albumChooserSucceededEvent;
	public static event Action albumChooserCancelledEvent;
	/// <summary>Carries the path of the photo taken.</summary>
	public static event Action<string> photoChooserSucceededEvent;
	public static event Action photoChooserCancelledEvent;

	internal static void RaiseAlbumChooserCancelled()
	{
		if (albumChooserCancelledEvent != null) albumChooserCancelledEvent();
	}

	internal static void RaisePhotoChooserCancelled()
	{
		if (photoChooserCancelledEvent != null) photoChooserCancelledEvent();
	}
}

namespace Prime31
{
	public static class Utils
	{
		/// <summary>Writes the object to the log: each element of a list or dictionary on its own line.</summary>
		public static void logObject(object obj)
		{
			if (obj == null)
			{
				Debug.Log("null");
				return;
			}

			if (obj is IDictionary)
			{
				IDictionary dictionary = (IDictionary)obj;
				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				builder.Append(obj.GetType().Name).Append(" (").Append(dictionary.Count).Append(")");
				foreach (DictionaryEntry entry in dictionary)
				{
					builder.Append("\n  ").Append(entry.Key).Append(": ").Append(entry.Value);
				}
				Debug.Log(builder.ToString());
			}
			else if (obj is IEnumerable && !(obj is string))
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				int count = 0;
				foreach (object item in (IEnumerable)obj)
				{
					builder.Append("\n  ").Append(item == null ? "null" : item.ToString());
					count++;
				}
				Debug.Log(obj.GetType().Name + " (" + count + ")" + builder.ToString());
			}
			else
			{
				Debug.Log(obj.ToString());
			}
		}
	}
}
