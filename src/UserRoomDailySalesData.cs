/*
 * Holds one day's room sales total and whether it set a new record; the flag is true only when the
 * raw value equals 1.
 */
using System;
using UnityEngine;

public class UserRoomDailySalesData {

    public bool new_record_flg {
        get;
        private set;
    }

    public int total_sales {
        get;
        private set;        
    }

    public UserRoomDailySalesData(AppData appData)
    {
        new_record_flg = ((int)appData["new_record_flg"]).Equals(1);
        total_sales    = (int)appData["total_sales"];
    }
}
