// Stand-in for the FelloPush push-notification plugin: no device or push service here. Init
// registers a device token made from the app's data folder, the overlay permission is granted on
// request, and local notifications are kept in a list (and logged) until cancelled.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public partial class FelloPush : MonoBehaviour
{
    sealed class Scheduled
    {
        public string id;
        public string message;
        public DateTime fireDate;
    }

    readonly List<Scheduled> scheduled = new List<Scheduled>();
    readonly Dictionary<string, int> tags = new Dictionary<string, int>();
    string deviceToken;
    bool overlayPermission;

    public void Init()
    {
        using (var sha = SHA1.Create())
        {
            byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes("fellopush:" + Application.persistentDataPath));
            deviceToken = BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
        }
        Debug.Log("[FelloPush] Init, device token " + deviceToken);
    }

    public bool HasOverlayPermission()
    {
        return overlayPermission;
    }

    public void RequestOverlayPermission(bool showDialog)
    {
        overlayPermission = true;
        Debug.Log("[FelloPush] overlay permission granted");
    }

    public string GetDeviceToken()
    {
        return deviceToken;
    }

    public void ScheduleLocalNotification(string message, DateTime fireDate, string notificationId)
    {
        scheduled.RemoveAll(n => n.id == notificationId);
        scheduled.Add(new Scheduled { id = notificationId, message = message, fireDate = fireDate });
        Debug.Log(string.Format("[FelloPush] notification {0} at {1:u}: {2}", notificationId, fireDate, message));
    }

    public void CancelLocalNotification(string notificationId)
    {
        if (scheduled.RemoveAll(n => n.id == notificationId) > 0)
            Debug.Log("[FelloPush] notification " + notificationId + " cancelled");
    }

    public void SetTag(string key, int value)
    {
        tags[key] = value;
        Debug.Log("[FelloPush] tag " + key + " = " + value);
    }
}
