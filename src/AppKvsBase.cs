/// <summary>
/// App kvs base.
/// </summary>
public class AppKvsBase
{
    /// <summary>
    /// Fallback values are returned only for keys absent from kvsData. This code never writes them
    /// to the database.
    /// </summary>
    protected TreeData defaultData;
    protected AppSqlite sqlite;
    public TreeData kvsData { get; protected set; }

    private string keyName = string.Empty;
    private string kvsTagName = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="AppKvsBase"/> class.
    /// </summary>
    public AppKvsBase(AppSqlite sqlite, string keyName, string kvsTagName = "", bool isEncrypt = false)
    {
        this.sqlite = sqlite;
        this.keyName = keyName;
        this.kvsTagName = kvsTagName;
        // Init calls the virtual GetDefaultData, so an override runs before the derived
        // constructor's body and cannot rely on fields that body sets.
        this.Init();
    }

    /// <summary>
    /// Inits the instance.
    /// </summary>
    protected void Init()
    {
        // Building a TreeData from the loaded AppData deep-copies it and turns every leaf into its
        // string form, so all later reads parse text.
        AppData sqliteData = sqlite.GetKVS(this.keyName, this.kvsTagName);
        kvsData = new TreeData(sqliteData);

        defaultData = GetDefaultData();
    }

    /// <summary>
    /// get default data.
    /// </summary>
    /// <!--<returns>The default data.virtual</returns>-->
    protected virtual TreeData GetDefaultData()
    {
        // Subclasses override this to supply fallbacks. The base returns an empty map, so every
        // missing key falls through to null.
        TreeData createData = new TreeData();
        createData = TreeData.Map;
        return createData;
    }

    /// <summary>
    /// Gets the app data.
    /// </summary>
    /// <!--<returns>The app data.</returns>-->
    /// <param name="key">Key.</param>
    protected TreeData GetAppData(string key)
    {
        if(null == kvsData)
        {
            Init();
        }

        // A saved value wins, and defaults are consulted only when the key is absent. A key saved
        // with a null value counts as present, so numeric getters then read -1 rather than def.
        if(!kvsData.ContainsKey(key))
        {
            if (null != defaultData)
            {
                if (defaultData.ContainsKey(key))
                {
                    return defaultData[key] as TreeData;
                }
            }

            return null;
        }

        return kvsData[key] as TreeData;
    }

    /// <summary>
    /// Gets the int.
    /// </summary>
    /// <!--<returns>The int.</returns>-->
    /// <param name="key">Key.</param>
    /// <param name="def">Def.</param>
    public int GetInt (string key, int def = int.MinValue) {
        AppData tmpData = GetAppData (key);
        // Non-numeric stored text throws FormatException from int.Parse rather than returning def.
        return (null == tmpData) ? def: (int)tmpData;
    }

    /// <summary>
    /// Gets the long.
    /// </summary>
    /// <!--<returns>The long.</returns>-->
    /// <param name="key">Key.</param>
    /// <param name="def">Def.</param>
    public long GetLong (string key, long def = long.MinValue) {
        AppData tmpData = GetAppData (key);
        return (null == tmpData) ? def: (long)tmpData;
    }

    /// <summary>
    /// Gets the bool.
    /// </summary>
    /// <!--<returns>The bool.</returns>-->
    /// <param name="key">Key.</param>
    /// <param name="def">Def.</param>
    public bool GetBool(string key, bool def = false)
    {
        // Booleans are stored as 1/0 ints. 1 reads true, 0 or any other number reads false, and
        // only a missing key gives def.
        int val = GetInt(key, int.MinValue);
        if(val.Equals(int.MinValue))
        {
            return def;
        }
        else
        {
            return val.Equals(1);
        }
    }

    /// <summary>
    /// Gets the float.
    /// </summary>
    /// <!--<returns>The float.</returns>-->
    /// <param name="key">Key.</param>
    /// <param name="def">Def.</param>
    public float GetFloat (string key, float def = float.MinValue) {
        AppData tmpData = GetAppData (key);
        return (null == tmpData) ? def: (float)tmpData;
    }

    /// <summary>
    /// Gets the string.
    /// </summary>
    /// <!--<returns>The string.</returns>-->
    /// <param name="key">Key.</param>
    /// <param name="def">Def.</param>
    public string GetString(string key, string def=null)
    {
        AppData tmpData = GetAppData(key);
        return (null == tmpData)? def : (string)tmpData;
    }

    /// <summary>
    /// Gets the tree data.
    /// </summary>
    /// <!--<returns>The tree data.</returns>-->
    /// <param name="key">Key.</param>
    /// <param name="def">Def.</param>
    public TreeData GetTreeData(string key, TreeData def = null)
    {
        TreeData tmpData = GetAppData(key);
        return (null == tmpData) ? def: tmpData;
    }

    /// <summary>
    /// Saves the kvs.
    /// </summary>
    /// <!--<returns>The kvs.</returns>-->
    public bool SaveKvs()
    {
        // Writes the whole kvsData map under keyName with an empty tag.
        return sqlite.SetKVS(keyName, kvsData, string.Empty);
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <!--<returns>The value.</returns>-->
    /// <param name="key">Key.</param>
    /// <param name="data">Data.</param>
    /// <param name="isAutoSave">Is auto save.</param>
    protected bool SetValue (string key, AppData data, string tag, bool isAutoSave = true) {
        kvsData[key] = data;
        // With isAutoSave false the change lives only in memory and the method reports true. A
        // later SaveKvs or auto-saving set persists it.
        return (isAutoSave==false)? true : sqlite.SetKVS (keyName, kvsData, tag);
    }

    protected bool SetValue (string key, object val, bool isAutoSave = true) {
        TreeData data = new TreeData (val);
        // Wrapping first routes the call to the TreeData overload, which saves with an empty tag.
        return SetValue (key, data, isAutoSave);
    }

    protected bool SetValue (string key, TreeData data, bool isAutoSave = true) {
        kvsData[key] = data;
        return isAutoSave == false ? true : SaveKvs ();
    }

    /// <summary>
    /// Sets the int.
    /// </summary>
    /// <!--<returns>The int.</returns>-->
    /// <param name="key">Key.</param>
    /// <param name="val">Value.</param>
    /// <param name="isAutoSave">Is auto save.</param>
    public bool SetInt (string key, int val, bool isAutoSave = true) {
        // Skips the write when the value already matches. A missing key reads as int.MinValue, so
        // setting int.MinValue on a missing key stores nothing.
        if (GetInt (key, int.MinValue).Equals (val)) {
            return true;
        }
        return SetValue (key, val, isAutoSave);
    }

    /// <summary>
    /// Sets the long.
    /// </summary>
    /// <!--<returns>The long.</returns>-->
    /// <param name="key">Key.</param>
    /// <param name="val">Value.</param>
    /// <param name="isAutoSave">Is auto save.</param>
    public bool SetLong (string key, long val, bool isAutoSave = true) {
        if (GetLong (key, long.MinValue).Equals (val)) {
            return true;
        }
        return SetValue (key, val, isAutoSave);
    }

    /// <summary>
    /// Sets the float.
    /// </summary>
    /// <!--<returns>The float.</returns>-->
    /// <param name="key">Key.</param>
    /// <param name="val">Value.</param>
    /// <param name="isAutoSave">Is auto save.</param>
    public bool SetFloat (string key, float val, bool isAutoSave = true) {
        if (GetFloat (key, float.MinValue) == val) {
            return true;
        }
        return SetValue (key, val, isAutoSave);
    }

    /// <summary>
    /// Sets the bool.
    /// </summary>
    /// <!--<returns>The bool.</returns>-->
    /// <param name="key">Key.</param>
    /// <param name="val">If set to <c>true</c> value.</param>
    /// <param name="isAutoSave">If set to <c>true</c> is auto save.</param>
    public bool SetBool(string key, bool val, bool isAutoSave = true)
    {
        // A missing key reads as false here, so setting false on a missing key stores nothing and
        // returns true.
        if(GetBool(key).Equals(val))
        {
            return true;
        }

        // Stored as 1/0 so that GetBool can read it back through GetInt.
        return SetValue(key, val ? 1 : 0, isAutoSave);
    }

    /// <summary>
    /// Sets the string.
    /// </summary>
    /// <!--<returns>The string.</returns>-->
    /// <param name="key">Key.</param>
    /// <param name="val">Value.</param>
    /// <param name="isAutoSave">Is auto save.</param>
    public bool SetString(string key, string val, bool isAutoSave = true)
    {
        // A missing key reads as null, so setting null on a missing key stores nothing.
        if(GetString(key) == val)
        {
            return true;
        }

        return SetValue(key, val, isAutoSave);
    }

    /// <summary>
    /// Sets the tree data.
    /// </summary>
    /// <!--<returns>The tree data.</returns>-->
    /// <param name="key">Key.</param>
    /// <param name="val">Value.</param>
    /// <param name="isAutoSave">Is auto save.</param>
    public bool SetTreeData(string key, TreeData val, bool isAutoSave = true)
    {
        // There is no equality check, so the tree is always replaced. The caller's node is stored
        // by reference, so later changes to val show up in kvsData before any save.
        return SetValue(key, val, isAutoSave);
    }

    /// <summary>
    /// Removes the key.
    /// </summary>
    /// <!--<returns>The key.</returns>-->
    /// <param name="key">Key.</param>
    public bool RemoveKey(string key)
    {
        // Removes the key only in memory. Nothing is written until the next save.
        return kvsData.RemoveKey (key);
    }

    /// <summary>
    /// Reset this instance.
    /// </summary>
    public virtual void Reset()
    {
    }
}
