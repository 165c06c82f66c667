using System.Collections.Generic;

/// <summary>
/// ヘルプのカテゴリカードの親パーツ
/// </summary>
public class HelpCategoryParent : PrefabBehaviour
{
    //==============================
    // インスペクターの設定

    //==============================
    // インスタンス変数

    System.Action<int> callback;

    //==============================
    // プロパティ

    /// <summary>
    /// 押したボタンのヘルプID
    /// </summary>
    public int help_detailId { get; private set; }

    //==============================
    // メソッド

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="data">ヘルプデータ一覧</param>
    /// <param name="callback">押したボタンのコールバック</param>
    public void Init(IList<MstHelpData> data, System.Action<int> callback)
    {
        // One row is made for each help entry, in list order, under this transform.
        for(int i = 0; i < data.Count; ++i)
        {
            CreateDetailDataView(data[i].title, data[i].id, callback);
        }
    }
    
    /// <summary>
    /// HelpCategoryDataViewを生成する
    /// </summary>
    /// <param name="detailTitle"></param>
    /// <param name="detailId"></param>
    /// <param name="callback"></param>
    private void CreateDetailDataView(string detailTitle, int detailId, System.Action<int> callback)
    {
        // Every row gets the same callback and is told apart by its help id.
        HelpCategoryDataView categoryDataView = PrefabBehaviour.Load<HelpCategoryDataView>("Prefabs/Parts/Help/HelpCategoryDataView", transform);
        categoryDataView.Init(detailTitle, detailId, callback);
        categoryDataView.Show();
    }
}
