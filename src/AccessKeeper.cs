/*
 * Holds an ordered queue of accesses that run one at a time. AddAccess appends an access, or ends
 * it at once when it is a cached download-only file. GetNextAccess moves the front entry into
 * doingAccess, and RemoveAccess clears it when that access ends. Progress comes from totalCount,
 * the waiting list and the running access, and Finish reports completion through the optional
 * finishCallback.
 */
using System;
using System.Collections.Generic;

public class AccessKeeper : IAccessProgress
{
    private LinkedList<Access> watingList;
    public LinkedList<Access> errorList;////失敗したアクセスリストwatingListが通常は処理順だが、こちらが詰まる順
    private Access doingAccess;			//現在ダウンロード中のアクセス情報

    protected System.Action<AccessKeeper> finishCallback;
    protected System.Action<Access> errorCallbackBase;

    public int totalCount { get; private set; }	//取得するべきアクセスの総数
    public int finishCount		//ダウンロードが終了しているアクセス数
    {
        get
        {
            // This counts accesses that were added and are neither waiting nor running. For
            // example, total 5 with 2 waiting and 1 running gives 2.
            int fn = totalCount - watingList.Count;
            if (doingAccess != null)
                fn--;
            return fn;
        }
    }
    public float progressTotal	//アクセス全体の進捗
    {
        get
        {
            // An empty keeper reports complete. For example, total 4 with 1 finished and current
            // progress 0.5 gives 0.25 + 0.125 = 0.375.
            if (totalCount.Equals(0))
                return 1f;

            float total = (float)finishCount / (float)totalCount;
            total += progressCurrent / (float)totalCount;
            return total;
        }
    }
    public float progressCurrent //キューリストの次の進捗
    {
        get
        {
            if (doingAccess == null)
                return 0f;

            return doingAccess.progress;
        }
    }

    public AccessKeeper(System.Action<AccessKeeper> finishCallback = null, System.Action<Access> errorCallbackBase = null)
    {
        this.totalCount = 0;
        this.watingList = new LinkedList<Access>();
        this.doingAccess = null;

        this.finishCallback = finishCallback;
        this.errorCallbackBase = errorCallbackBase;
    }

    /// <summary>
    /// 取得するアクセスインスタンスを設定
    /// </summary>
    /// <param name="access">取得するアクセスインスタンス</param>
    public void AddAccess(Access access)
    {
        //* ローカルに保存されていて、ダウンロード専用(indexが多いもの)
        if (access.IsInLocal() && access.isOnlyDownLoad)
        {
            //* ローカルファイルを参照して終了
            access.AccessEnd();

            // A cached download-only access ends here without counting toward totalCount.
            // IsInLocal has already marked it Success, so AccessEnd runs OnSuccess.
            if(access.isReadFileBackground)
            {
                //非同期でファイルを読み込んでおく
                access.ReadFileBackground();
            }
            return;
        }

        watingList.AddLast(access);
        totalCount++;
    }

	/// <summary>
	/// 最後に取得したアクセスを削除
	/// </summary>
	/// <param name="access">Access.</param>
	public void RemoveAccess(Access access)
	{
		if (access.Equals(this.doingAccess))
			this.doingAccess = null;

		if (this.watingList.Contains(access))
			this.watingList.Remove(access);
	}

    //!isEndみたいな関数
    public bool IsDoing()
    {
        bool retBool = false;
        retBool |= (this.doingAccess != null);
        retBool |= (this.watingList.Count > 0);
        return retBool;
    }
    //次の準備は終了しているか(進捗80%くらいから表示可能に)
    public bool IsNext()
    {
        // This is true only while at least two accesses are still waiting.
        return this.watingList.Count > 1;
    }

    public Access GetNextAccess()
    {
        // When only doingAccess remains and watingList is empty, IsDoing is true and First is
        // null, so there is nothing to take from the list.
        if (!this.IsDoing() || this.watingList.Count == 0)
            return null;

        // 現在のアクセスとして格納し、リストから外す
        this.doingAccess = this.watingList.First.Value;
        this.watingList.RemoveFirst();

        return this.doingAccess;
    }
    public DEFINE_APP.ACCESS.LOADER_TYPE loaderType { get; private set; }

    /// <summary>
    /// ローダータイプ
    /// </summary>
    public void SetLoaderType(DEFINE_APP.ACCESS.LOADER_TYPE loaderType)
    {
        this.loaderType = loaderType;

        // Only waiting accesses are updated; the running access and later additions keep their own
        // loader type.
        foreach (Access acs in watingList)
        {
            acs.SetLoaderType(loaderType);
        }
    }

    public virtual void Finish()
    {
        if (this.finishCallback != null)
            this.finishCallback(this);
    }

	/// <summary>
	/// 現在処理しているアクセス以外のキューを全て削除
	/// </summary>
	public void Clear()
	{
		this.watingList.Clear();

		if (this.doingAccess != null)
		{
            // The running access is cancelled, giveup callback included. totalCount is not
            // reduced, so finishCount then equals totalCount and progressTotal reads 1.
            this.doingAccess.AccessCancel();
			this.doingAccess = null;
		}
    }

    public override string ToString()
    {
        string countStr = string.Format("{0}/{1}",finishCount, totalCount);
        string currentStr = string.Format("{0:f2}%", progressCurrent * 100f);
        string totalStr = string.Format("{0:f2}%", progressTotal * 100f);
        return string.Format("[AccessKeeper] loaderType:{0}, counter:{1}, current:{2}, total:{3}",loaderType, countStr, currentStr, totalStr);
    }
}
