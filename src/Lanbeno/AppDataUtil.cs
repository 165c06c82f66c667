/*
 * Forwards an item to UtilAppData.GetAppData and returns its AppData.
 */
namespace Lanbeno {

  /// <summary>
  /// AppDataのUtil
  /// </summary>
  public class AppDataUtil
  {
    public static AppData GetAppData(object item)
    {
      return UtilAppData.GetAppData(item);
    }
  }
}
