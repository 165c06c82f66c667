using System;

/// <summary>
/// ルームのアバターが待機後に選ぶ行動の重み (抽選の割合).
/// </summary>
[Serializable]
public struct AvatarActionRate
{
	public int neutral;			// 待機
	public int neutralEffect;	// 待機中のエフェクト
	public int pose;			// ポーズ
	public int serif;			// セリフ
	public int itemAction;		// 家具アクション
	public int bothAction;		// アバター同士のアクション
}
