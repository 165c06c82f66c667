/*
 * Shows the user's stamina before and after a pending cost, extending the base user-param view;
 * Init stores the cost and SetView renders it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 所持金, ゴールド, スタミナ表示
/// </summary>
public class ReceptionUserParamDataView : UserParamDataView
{
#pragma warning disable 0649
	[Header("スタミナ周り表示項目")]
	[SerializeField]
	private Text txtNeedStamina;

	[SerializeField]
	private Text txtStaminaNow;

	[SerializeField]
	private Text txtStaminaAfter;

	[SerializeField]
	private Text txtStaminaConsume;
#pragma warning restore 0649

	private int needStamina;

	/// <summary>
	/// スタミナ分小さく表示するため引数に必要スタミナを追加しました
	/// </summary>
	public void Init(int needStamina)
	{
		// Stored before base.Init so the cost is already set when the view is drawn from the
		// passed params.
		this.needStamina = needStamina;
		base.Init(Cache.user.param);
	}

	/// <summary>
	/// 表示更新
	/// </summary>
	protected override void SetView()
	{
		if (userParamData == null) { return; }

		// 現在スタミナ
		UtilComponent.SetLabel(
			txtStaminaNow,
			userParamData.stamina
		);

		// 消費後スタミナ
		int afterStamina = Cache.user.param.stamina - needStamina;
		UtilComponent.SetLabel(
			txtStaminaAfter,
			afterStamina
		);

		// A negative result, such as 3 stamina with a cost of 5 giving -2, is still shown but
		// turned red.
		if (afterStamina < 0)
		{
			UtilComponent.SetLabelColor(
				txtStaminaAfter,
				DEFINE_APP.COLOR.emphasisRed
			);
		}

		// 必要スタミナ
		if (needStamina == 0)
		{
			// A zero cost reads "(0)" rather than "(-0)", while a cost of 5 reads "(-5)".
			UtilComponent.SetLabel(
				txtNeedStamina,
				$"({needStamina})"
			);
		}
		else
		{
			UtilComponent.SetLabel(
				txtNeedStamina,
				$"(-{needStamina})"
			);
		}

		// スタミナ消費表示
		UtilComponent.SetLabel(
			txtStaminaConsume,
			$"スタミナ消費 : -{needStamina}"
		);
	}
}
