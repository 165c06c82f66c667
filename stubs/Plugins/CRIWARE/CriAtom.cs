// Stand-in for CRIWARE ADX2 (CriAtom, CriAtomEx, CriAtomExAcb, CriAtomSource): no sound here. Cue
// sheets are registered by name from their ACB files (an absent file gives a sheet without ACB, as
// the library does); no sound files are served here, so a cue sheet the game asks for that was never
// registered answers as a loaded one does; a cue lasts 0 ms, so a played cue ends at once, except
// that a looping source keeps playing until it is stopped.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class CriAtomCueSheet
{
    public string name;
    public string acbFile;
    public string awbFile;
    public CriAtomExAcb acb;
}

public partial class CriAtomExAcb
{
    internal readonly string path;

    internal CriAtomExAcb(string path) { this.path = path; }

    public bool GetCueInfo(string cueName, out CriAtomEx.CueInfo info)
    {
        info = new CriAtomEx.CueInfo { name = cueName, length = 0 };
        return !string.IsNullOrEmpty(cueName);
    }
}

public static partial class CriAtomEx
{
    public partial struct CueInfo
    {
        public string name;
        public long length;
    }

    internal static string registeredAcf;

    public static void RegisterAcf(CriFsBinder binder, string acfPath)
    {
        if (!File.Exists(acfPath)) Debug.LogWarning("[CRIWARE] ACF file not found: " + acfPath);
        registeredAcf = acfPath;
    }

    public static void UnregisterAcf()
    {
        registeredAcf = null;
    }
}

public partial class CriAtom : MonoBehaviour
{
    public string acfFile;

    static readonly Dictionary<string, CriAtomCueSheet> cueSheets = new Dictionary<string, CriAtomCueSheet>();

    public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile, CriFsBinder binder = null)
    {
        var sheet = new CriAtomCueSheet { name = name, acbFile = acbFile, awbFile = awbFile };
        if (File.Exists(acbFile)) sheet.acb = new CriAtomExAcb(acbFile);
        else Debug.LogError("[CRIWARE] Failed to load ACB: " + acbFile);
        cueSheets[name] = sheet;
        return sheet;
    }

    public static void RemoveCueSheet(string name)
    {
        cueSheets.Remove(name);
    }

    public static CriAtomExAcb GetAcb(string cueSheetName)
    {
        CriAtomCueSheet sheet;
        if (cueSheetName != null && cueSheets.TryGetValue(cueSheetName, out sheet)) return sheet.acb;
        return cueSheetName == null ? null : new CriAtomExAcb(cueSheetName);
    }
}

public partial class CriAtomSource : MonoBehaviour
{
    public enum Status { Stop, Prep, Playing, PlayEnd, Error }

    public string cueName = string.Empty;
    public bool loop;
    public float volume = 1f;

    Status current = Status.Stop;
    bool paused;
    float startTime;

    public Status status { get { return current; } }

    // Milliseconds played: a looping cue counts its time, a 0 ms cue stays at 0.
    public long time
    {
        get { return current == Status.Playing ? (long)((Time.unscaledTime - startTime) * 1000f) : 0L; }
    }

    public void Play()
    {
        paused = false;
        startTime = Time.unscaledTime;
        current = string.IsNullOrEmpty(cueName) ? Status.Error : loop ? Status.Playing : Status.PlayEnd;
    }

    public void Stop()
    {
        current = Status.Stop;
    }

    public void Pause(bool sw)
    {
        paused = sw;
    }
}
