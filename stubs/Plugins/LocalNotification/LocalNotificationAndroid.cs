// Stand-in for the Android local-notification plugin (LocalNotificationAndroid): no device here;
// notifications are kept in a list shared by all instances (and logged) until cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class LocalNotificationAndroid
{
    sealed class Scheduled
    {
        public int id;
        public DateTime fireDate;
        public string title;
        public string message;
        public int badge;
        public string ticker;
    }

    static readonly List<Scheduled> scheduled = new List<Scheduled>();

    public void SetLocalNotification(DateTime fireDate, int id, string title, string message, int badgeNumber, string ticker)
    {
        scheduled.RemoveAll(n => n.id == id);
        scheduled.Add(new Scheduled { id = id, fireDate = fireDate, title = title, message = message, badge = badgeNumber, ticker = ticker });
        Debug.Log(string.Format("[LocalNotification] {0} at {1:u}: {2} {3}", id, fireDate, title, message));
    }

    public void CancelLocalNotification(int id)
    {
        if (scheduled.RemoveAll(n => n.id == id) > 0) Debug.Log("[LocalNotification] " + id + " cancelled");
    }
}
