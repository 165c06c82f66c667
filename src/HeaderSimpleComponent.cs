/// <summary>
/// ヘッダーのシンプルタイプを使うコンポーネント
/// </summary>
public class HeaderSimpleComponent : HeaderComponent
{
}
