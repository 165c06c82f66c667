using UnityEngine;

/// <summary>
/// Roomのタブの開く操作を行うスクリプトのベース.
/// </summary>
public abstract class RoomModalSelecterBase : PrefabBehaviour
{
    /// <summary>
    /// SHOP starts at 1, so zero is not a valid selector type.
    /// </summary>
    public enum SELECT_TYPE
    {
        SHOP = 1,
        STORAGE,
    }

    protected RoomContext context;

    /// <summary> 選択したカテゴリ. </summary>
    protected int selectedCategoryId;

    /// <summary> 選択したサブカテゴリ. </summary>
    protected int selectedSubCategoryId;

    /// <summary>
    /// Seleter Type.
    /// </summary>
    /// <returns>The type.</returns>
    public abstract SELECT_TYPE selectType { get; }

    /// <summary>
    /// モーダルの再描画.
    /// </summary>
    public abstract void ReOpenModal();

    protected void NextModal(ModalDisplayOption modalDisplayOption)
    {
        AppMgrs.scene.ShowModal(modalDisplayOption);
    }

    /// <summary>
    /// Entryをする.
    /// </summary>
    /// <param name="itemId">Item identifier.</param>
    protected void FurnitureEntry(long itemId)
    {
        context.furnitureManager.Entry(itemId, this);
    }

    /// <summary>
    /// Zero means no category is remembered for reopening.
    /// </summary>
    protected void DeletePrevModalInfo()
    {
        this.selectedCategoryId = 0;
        this.selectedSubCategoryId = 0;
    }

    /// <summary>
    /// Seleterを削除.
    /// </summary>
    public virtual void DestroySelecter()
    {
        Destroy(this.gameObject);
    }
}
