/// <summary>
/// Ids of the local notifications the game schedules (SceneMonoManager.SetNotification): 1 when
/// stamina is full, 2 when the day's sales are settled. A resume cancels both.
/// </summary>
public class AppDefine
{
	public class PlayerDataDefine
	{
		public const int NOTICE_STAMINA_ID		= 1;
		public const int NOTICE_STAMINA_30_ID	= 2;
	}
}
