/*
 * Base for the gacha animation stages, giving each subclass the shared animation controller
 * assigned in the inspector.
 */
using UnityEngine;

/// <summary>
/// 各演出シーンスクリプトの基底
/// アニメーションのコントローラー等、各演出で明示的に利用される物はここで定義しておく(アニメーションのシーケンス内で使用するもの等)
/// 各演出内で使われる物はprivateでそれぞれuGUI
/// 全体で明示的に使われる物(再生ボタン、リザルトへスキップボタンなど)も配置
/// </summary>
public class GachaPhaseComponentBase : ContentsBehaviour
{
		[SerializeField]
		protected GachaAnimationController animationCtrl;

		public GachaPhaseComponentBase ()
		{
	}
}
