/*
 * Shows a room plate image and room name, and styles the name text from the plate master data. The
 * two shorter Init overloads take the plate id and room name from the cached own-user params or
 * from a given UserParamData, and both hand off to Init(int, string).
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ルームプレート.
/// </summary>
public class UserPlateDataView : BaseDataView
{
	[SerializeField] private GameImageView plateImageView;
	[SerializeField] private Text txtPlateName;
	[SerializeField] private CircleOutline outlinePlateName;

	/// <summary>
	/// ユーザのルームプレートを表示する
	/// </summary>
	public void Init()
	{
		Init(Cache.user.param.roomPlateId, Cache.user.param.roomName);
	}

	/// <summary>
	/// 外部から渡されたユーザプロフィール情報でルームプレート表示を更新する
	/// </summary>
	public void Init(UserParamData userParamData)
	{
		Init(userParamData.roomPlateId, userParamData.roomName);
	}

	/// <summary>
	/// ルームプレート情報を設定する
	/// </summary>
	public void Init(int plateId, string roomName)
	{
		MstPlateData plate = null;
		// A plate id missing from the master leaves plate null; the image is still loaded by id,
		// but the text color and outline are not styled.
		if (Cache.mst.plate.ContainsKey(plateId))
		{
			plate = Cache.mst.plate[plateId];
		}

		// 画像設定
		if (plateImageView != null)
		{
			plateImageView.LoadImageName(string.Format(DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[DEFINE_APP.FILE.IMAGE_TYPE.PROFILE_PLATE], plateId));
		}

		// ルーム名設定
		SetRoomName(roomName);

		// The outline is switched off first, so it stays off unless a plate master entry turns it
		// back on.
		if(outlinePlateName != null)
		{
			outlinePlateName.enabled = false;
		}

		// ルーム名プレート文字関連の設定
		if (txtPlateName != null && plate != null)
		{
			UtilComponent.SetLabelColor(txtPlateName, plate.textColor);
			if (outlinePlateName != null)
			{
				outlinePlateName.enabled = plate.isUseTextOutline;
				outlinePlateName.effectColor = plate.textOutlineColor;
			}
		}
	}

	/// <summary>
	/// ルーム名のみ表示更新
	/// </summary>
	public void SetRoomName(string roomName)
	{
		UtilComponent.SetLabel(txtPlateName, roomName);
	}
}
