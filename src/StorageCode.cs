/// <summary>
/// 家具の購入先 (is_storaged の値): 部屋に設置するか、収納に入れるか.
/// </summary>
public enum StorageCode
{
	SET = 0,
	STORAGED = 1,
}
