/*
 * Keeps a bool option in Cache.kvsOption under the option type's name and shows it as paired ON
 * and OFF objects. Pressing the visible ON object switches the option off, and pressing the OFF
 * object switches it on. OnChange updates the display even when an inactive component ignores the
 * stored write. A missing default counts as true.
 */
using UnityEngine;

public class OptionSwitchComponent : OptionBaseComponent
{
	//----------定義
	// 識別用
	[SerializeField]
	protected DEFINE_APP.OPTION.OPTION_TYPE_BOOL optionType = default;

	// ONOFF識別用
	[SerializeField]
	private ButtonComponent objON	= null;
	[SerializeField]
	private ButtonComponent objOFF	= null;

	// デフォルトの値
	protected virtual bool		defaultValue	{ get { return (DEFINE_APP.OPTION.DEFAULT_BOOL.ContainsKey(this.optionType)) ? DEFINE_APP.OPTION.DEFAULT_BOOL[this.optionType] : true; } }

	// 値（カスタムゲッター・セッター）
	protected virtual bool value
	{
		get
		{
			// No default is passed, so an unset key takes whatever GetBool returns.
			return Cache.kvsOption.GetBool(optionType.ToString());
		}
		set
		{
			// While inactive the stored value stays as it is, although OnChange still updates the
			// display.
			if (!isActive){ return; }
			Cache.kvsOption.SetBool(optionType.ToString(), value);
		}
	}

	// オプションのリセット
	public override void OnResetDefault()
	{
		// 値をデフォルトの値に変更
		this.value = this.defaultValue;
		// 変更
		OnChange(this.value);
	}

	// 初期化
	public override void Init()
	{
		// 変更したら値を書き換え
		if (objON != null) objON.BtnInit(() => OnChangeOFF());

		// 変更したら値を書き換え
		if (objOFF != null) objOFF.BtnInit(() => OnChangeON());

		// 表示変更
		OnChangeView(value);
	}

	// ON
	private void OnChangeON(){ OnChange(true); }

	// OFF
	private void OnChangeOFF(){ OnChange(false); }

	// 変更
	public virtual void OnChange(bool isActive)
	{
		// 値を保存
		this.value = isActive;

		// 表示変更
		OnChangeView(isActive);
	}

	// 表示変更
	private void OnChangeView(bool isActive)
	{
		// ON
		objON.SetActive(isActive);
		// OFF
		objOFF.SetActive(!isActive);
	}
}
