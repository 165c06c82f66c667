// Stand-in for the Unity engine: SystemInfo.batteryLevel and SystemInfo.batteryStatus (with the
// BatteryStatus enum), read from the host's /sys/class/power_supply battery when there is one.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Level and status are read from the first BAT* folder under /sys/class/power_supply holding
    /// the file; a missing file or read error yields -1 or Unknown.
    /// </summary>
    public enum BatteryStatus { Unknown, Charging, Discharging, NotCharging, Full }

    public static partial class SystemInfo
    {
        static string BatteryFile(string name)
        {
            try
            {
                foreach (var dir in Directory.GetDirectories("/sys/class/power_supply", "BAT*"))
                {
                    var path = Path.Combine(dir, name);
                    if (File.Exists(path)) return File.ReadAllText(path).Trim();
                }
            }
            catch (Exception) { }
            return null;
        }

        // 0..1, or -1 when the host has no battery.
        public static float batteryLevel
        {
            get
            {
                int percent;
                var text = BatteryFile("capacity");
                return text != null && int.TryParse(text, out percent) ? percent / 100f : -1f;
            }
        }

        public static BatteryStatus batteryStatus
        {
            get
            {
                switch (BatteryFile("status"))
                {
                    case "Charging": return BatteryStatus.Charging;
                    case "Discharging": return BatteryStatus.Discharging;
                    case "Not charging": return BatteryStatus.NotCharging;
                    case "Full": return BatteryStatus.Full;
                    default: return BatteryStatus.Unknown;
                }
            }
        }
    }
}
