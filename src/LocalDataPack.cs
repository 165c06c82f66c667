/// <summary>
/// Local data pack.
/// </summary>
public class LocalDataPack : DataPack
{
    private static LocalDataPack _instance;

    /// <summary>
    /// DB操作オブジェクトの取得クラス(LocalSqlite).
    /// </summary>
    public LocalSqlite db
    {
        get
        {
            // Always returns the shared LocalSqlite instance, never a per-pack connection.
            return LocalSqlite.instance;
        }
    }

    /// <summary>
    /// インスタンス取得.
    /// </summary>
    /// <value>The instance.</value>
    public static LocalDataPack instance
    {
        get
        {
            if (_instance != null)
            {
                return _instance;
            }

            // Lazily created with no locking, so first access is expected from one thread.
            _instance = new LocalDataPack();
            return _instance;
        }
    }

}
