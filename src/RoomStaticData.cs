/*
 * Process-wide static fields that hold saved room values (job object ids with grid indexes,
 * character ids, story data) and a debug flag.
 */
using System.Collections.Generic;

public static class RoomStaticData
{
	public static bool isDisabledDebugMode = false;

	public static List<int> savePopJobObjectIds = new List<int>();

	public static List<int> savePopJobObjectGridIndexes = new List<int>();

	public static List<int> saveTrustUpCharaIds = new List<int>();

	public static MstRoomStoryData saveRoomStoryData = null;
}
