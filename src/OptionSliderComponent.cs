/*
 * Keeps a float option in Cache.kvsOption under the option type's name and mirrors it on a slider.
 * An on or off icon shows whether the value is above zero. Writes are ignored while isActive is
 * false.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionSliderComponent : OptionBaseComponent
{
	//----------定義
	[SerializeField]
	protected DEFINE_APP.OPTION.OPTION_TYPE_FLOAT optionType = default;
	[SerializeField]
	protected Slider slider = null;
	[SerializeField]
	protected Image iconOn = null;
	[SerializeField]
	protected Image iconOff = null;

	// デフォルトの値
	protected virtual float		defaultValue	{ get { return (DEFINE_APP.OPTION.DEFAULT_FLOAT.ContainsKey(this.optionType)) ? DEFINE_APP.OPTION.DEFAULT_FLOAT[this.optionType] : 0; } }

	// 値（カスタムゲッター・セッター）
	protected virtual float value
	{
		get
		{
			// Returns float.MinValue when the key has never been stored, which SetIcon shows as
			// off.
			return Cache.kvsOption.GetFloat(optionType.ToString(), float.MinValue);
		}
		set
		{
			if (!isActive){ return; }
			Cache.kvsOption.SetFloat(optionType.ToString(), value);
		}
	}

	// 初期化
	public override void Init()
	{
		UtilComponent.SetSlider(slider, value);
		SetIcon(value);
	}

	// オプションのリセット
	public override void OnResetDefault()
	{
		// The slider moves to the default even if the write that follows is ignored.
		slider.value = defaultValue;
		this.value = defaultValue;
		// The icon follows the value read back from storage. While inactive it keeps the old value
		// even though the slider shows the default.
		SetIcon(this.value);
	}

	// 値変更
	public void OnValueChangedSlider()
	{
		value = slider.value;
		SetIcon(value);
	}

	// アイコンの設定
	protected void SetIcon(float value)
	{
		// Zero or negative values show the off icon; for example 0.0 hides iconOn and shows
		// iconOff.
		bool isOn = value > 0;
		UtilComponent.SetActive(iconOn, isOn);
		UtilComponent.SetActive(iconOff, !isOn);
	}
}
