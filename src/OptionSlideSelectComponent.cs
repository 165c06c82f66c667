/*
 * Builds a centered, swipeable list of text labels from options and keeps the selected index in
 * Cache.kvsOption under the option type's name. Init destroys the old labels, clones tempTxtOption
 * for each option and centers on the stored value. It then listens for center changes and writes
 * the new index back. Writes are ignored while isActive is false.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanbeno.Component;

public abstract class OptionSlideSelectComponent : OptionBaseComponent
{
    //----------定義
    [SerializeField]
	protected DEFINE_APP.OPTION.OPTION_TYPE_INT optionType = default;
	[SerializeField]
	protected CenterOnChild centerOnChild = null;
	[SerializeField]
	protected Text tempTxtOption = null;

	// 各オプションの値の配列
	protected abstract string[] options { get; }

	private GameObject[] optionObj;

	// デフォルトの値
	protected virtual int	defaultValue	{ get { return (DEFINE_APP.OPTION.DEFAULT_INT.ContainsKey(this.optionType)) ? DEFINE_APP.OPTION.DEFAULT_INT[this.optionType] : 0; } }

	//========
	// 値（カスタムゲッター・セッター）
	protected virtual int value
	{
		get
		{
			// Returns int.MinValue when the key has never been stored, and that value is passed to
			// centerOnChild.Init unchanged.
			return Cache.kvsOption.GetInt(optionType.ToString(), int.MinValue);
		}
		set
		{
			if (!isActive) { return; }
			Cache.kvsOption.SetInt(optionType.ToString(), value);
		}
	}

	// 初期化
	public override void Init()
	{
		InitCenterOnChild();
	}

	// CenterOnChildの値周りの初期化
	protected void InitCenterOnChild()
	{
		// Clearing first keeps repeated Init calls from stacking duplicate labels.
		UtilComponent.DestroyChildren(centerOnChild.transform);

		optionObj = new GameObject[options.Length];

		for (int i = 0; i < options.Length; i++)
		{
			UtilComponent.SetLabel(tempTxtOption, options[i]);
			// tempTxtOption works as a template: its label is set, then it is cloned under
			// centerOnChild.
			GameObject obj = Object.Instantiate(tempTxtOption.gameObject, centerOnChild.transform);
			UtilComponent.SetActive(obj, true);
			optionObj[i] = obj;
		}
		// On the first Init the change handler is not yet assigned while Init(value) runs.
		centerOnChild.Init(value);
		centerOnChild.centerChangedAction = CenterChangedAction;
	}

	// 中央揃えオブジェクトが変更された時
	protected void CenterChangedAction(GameObject centerObj)
	{
		// The centered object is mapped back to its option index. Objects not created here give -1
		// and are ignored.
		int index = System.Array.IndexOf(optionObj, centerObj);
		if (index >= 0)
		{
			this.value = index;
		}
	}

	// オプションのリセット
	public override void OnResetDefault()
	{
		// 値をデフォルトの値に変更
		this.value = this.defaultValue;
		// CenterOnChildを動かす
		centerOnChild.CenterOn(this.value, true);
	}

}
