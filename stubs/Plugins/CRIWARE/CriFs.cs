// Stand-in for CRIWARE File System (CriFsBinder, CriFsUtility, CriFsBindRequest,
// CriFsLoadFileRequest). A CPK here is a zip archive: BindCpk opens it, and LoadFile reads an entry
// by name from the binder's CPKs (the last bound first), or a plain file at that path. Requests
// are done when made; WaitForDone gives a coroutine to yield on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;

public partial class CriFsBinder : IDisposable
{
    internal static readonly Dictionary<uint, KeyValuePair<CriFsBinder, string>> binds = new Dictionary<uint, KeyValuePair<CriFsBinder, string>>();
    static uint nextId = 1;

    internal static uint Bind(CriFsBinder binder, string path)
    {
        uint id = nextId++;
        binds[id] = new KeyValuePair<CriFsBinder, string>(binder, path);
        return id;
    }

    public static void Unbind(uint bindId)
    {
        binds.Remove(bindId);
    }

    public void Dispose()
    {
        var mine = new List<uint>();
        foreach (var b in binds) if (b.Value.Key == this) mine.Add(b.Key);
        foreach (uint id in mine) binds.Remove(id);
    }
}

public partial class CriFsRequest
{
    public string error { get; internal set; }
    public bool isDone { get; internal set; }

    public Coroutine WaitForDone(MonoBehaviour mb)
    {
        return mb.StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        while (!isDone) yield return null;
    }
}

public partial class CriFsBindRequest : CriFsRequest
{
    public uint bindId { get; internal set; }
}

public partial class CriFsLoadFileRequest : CriFsRequest
{
    public byte[] bytes { get; internal set; }
}

public static partial class CriFsUtility
{
    public static CriFsBindRequest BindCpk(CriFsBinder binder, string path)
    {
        // The request is already done when returned, with error set on failure. The library binds
        // in the background and isDone turns true later.
        var request = new CriFsBindRequest { isDone = true };
        try
        {
            using (ZipFile.OpenRead(path)) { }
            request.bindId = CriFsBinder.Bind(binder, path);
        }
        catch (Exception e)
        {
            request.error = "Failed to bind CPK " + path + ": " + e.Message;
        }
        return request;
    }

    public static CriFsLoadFileRequest LoadFile(CriFsBinder binder, string path)
    {
        var request = new CriFsLoadFileRequest { isDone = true };
        var ids = new List<uint>();
        foreach (var b in CriFsBinder.binds) if (b.Value.Key == binder) ids.Add(b.Key);
        ids.Sort();
        for (int i = ids.Count - 1; i >= 0 && request.bytes == null; i--)
        {
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(CriFsBinder.binds[ids[i]].Value))
                {
                    ZipArchiveEntry entry = zip.GetEntry(path.TrimStart('/'));
                    if (entry == null) continue;
                    using (Stream s = entry.Open())
                    using (var ms = new MemoryStream())
                    {
                        s.CopyTo(ms);
                        request.bytes = ms.ToArray();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("[CRIWARE] CPK read failed: " + e.Message);
            }
        }
        if (request.bytes == null && File.Exists(path)) request.bytes = File.ReadAllBytes(path);
        if (request.bytes == null) request.error = "File not found: " + path;
        return request;
    }
}
