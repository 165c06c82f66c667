namespace Lanbeno {
  using System;
  using UnityEngine;
#if UNITY_EDITOR || UNITY_ANDROID
#endif

  public class LocalNotificationManager : ContentsBehaviour
  {
    public void SetLocalNotification(int noticeId, DateTime fireDate, string noticeMessage, string noticeTitle, string ticker, int badgeNumber = 1)
    {
      Debug.Log(string.Format("SetLocalNotification:{1}:{2}", noticeId, fireDate.ToString("yyyy/MM/dd HH:mm"), noticeMessage));
#if UNITY_EDITOR || UNITY_ANDROID
      var app = new LocalNotificationAndroid();
      app.SetLocalNotification(fireDate.ToUniversalTime(), noticeId, noticeTitle, noticeMessage, badgeNumber, ticker);
#else
      try {
        AppMgrs.felloPush.ScheduleLocalNotification(noticeMessage, fireDate.ToUniversalTime(), noticeId.ToString());
      } catch (Exception) {}
#endif
    }


    /// <summary>
    /// ローカル通知削除
    /// </summary>
    public void ResetLocalNotification()
    {
#if !LANBENO_NO_NET
      int[] noticeIdArray = new int[]
      {
        (int)AppDefine.PlayerDataDefine.NOTICE_STAMINA_ID,
        (int)AppDefine.PlayerDataDefine.NOTICE_STAMINA_30_ID
      };
      for (int i = 0; i < noticeIdArray.Length; i++)
      {
        AppMgrs.felloPush.CancelLocalNotification(noticeIdArray[i].ToString());
      }
#if UNITY_EDITOR || UNITY_ANDROID
      LocalNotificationAndroid localNotification = new LocalNotificationAndroid();
      for (int i = 0; i < noticeIdArray.Length; i++)
      {
        localNotification.CancelLocalNotification(noticeIdArray[i]);
      }
#endif
#endif
    }
  }
}
