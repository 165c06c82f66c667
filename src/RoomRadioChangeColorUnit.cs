/*
 * One swatch in the color palette: it parses an HTML color code, tints its image with it and
 * reports that color to the callback when its button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RoomRadioChangeColorUnit : PrefabBehaviour
{
	/// <summary>色</summary>
	[SerializeField]
	private Image imgColor = null;

	/// <summary>色を選択するボタン</summary>
	[SerializeField]
	private ButtonComponent btnSelect = null;


    /// <summary>処理用の色を保存</summary>
    private Color color;

    /// <summary>色選択時の処理</summary>
    private Action<Color> onChangeColor = null;



	/// <summary>準備</summary>
	public void Prepare(string colorCode, Action<Color> onChangeColor)
	{
        
        // RGBAの変換
        if(ColorUtility.TryParseHtmlString(colorCode, out color) == false)
		{
			// An unparseable code falls back to white, so the swatch still shows and reports a
			// usable color.
			color = Color.white;
		}

		this.onChangeColor = onChangeColor;

        // 色の反映
        UtilComponent.SetImageColor(imgColor, color);

		// ボタン初期化
		this.btnSelect.BtnInit(()=>
		{
			if( this.onChangeColor != null )
				this.onChangeColor( color );
		});
	}
}
