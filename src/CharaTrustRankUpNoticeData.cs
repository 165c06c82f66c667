/*
 * Collects the release messages for content unlocked when a character's trust rank rises. The
 * constructor stores charaId first and then calls SetNotice. SetNotice looks up each server-sent
 * id in the master table for its category and keeps the releaseMessage of every match. charaName
 * and afterTrustRank read the live caches each time they are accessed.
 */
using System.Collections.Generic;

public class CharaTrustRankUpNoticeData
{
	public CharaTrustRankUpNoticeData(int charaId, AppData data)
	{
		// charaId must be set before SetNotice, because voice lookups are keyed by it.
		this.charaId = charaId;
		SetNotice (data);
	}

	private List<string> releasedMessageList = new List<string> ();

	public bool isSpecial {
		get;
		private set;
	}

	public int charaId {
		get;
		private set;
	}

	public string charaName {
		get {
			return Cache.mst.chara[charaId].charaName;
		}
	}

	public int afterTrustRank {
		get {
			return Cache.user.chara [charaId].trustRank;
		}
	}

	public string notice {
		get;
		private set;
	}

	public string releasedMessage {
		get {
			// Joins the messages with newlines; if nothing matched, the result is an empty string.
			return string.Join ("\n", this.releasedMessageList.ToArray ());
		}
	}

	public void SetNotice(AppData data)
	{
		// Each key names a category and each value is an AppData list of ids. Unknown keys and ids
		// missing from master data are skipped. Calling this again appends to the messages already
		// collected rather than replacing them.
		foreach (KeyValuePair<object, object> pair in data) {
			string key = (string)pair.Key;
			foreach (AppData value in (AppData)pair.Value) {
				int id = (int)value;
				IMstUnlockInfo mstUnlockInfo = null;
				switch (key) {
				case "chara_voice_ids":
					// Voice master data is nested, first by character id and then by voice id.
					if (Cache.mst.charaVoice.ContainsKey (this.charaId) && Cache.mst.charaVoice [this.charaId].ContainsKey (id)) {
						mstUnlockInfo = Cache.mst.charaVoice [this.charaId] [id];
					}
					break;
				case "chara_radio_ids":
					if (Cache.mst.charaRadioPK.ContainsKey (id)) {
						mstUnlockInfo = Cache.mst.charaRadioPK [id];
					}
					break;
				case "chara_costume_ids":
					if (Cache.mst.charaCostume.ContainsKey (id)) {
						mstUnlockInfo = Cache.mst.charaCostume [id];
					}
					break;

				case "chara_episode_ids":
					if (Cache.mst.storyCharaEpisode.ContainsKey (id)) {
						mstUnlockInfo = Cache.mst.storyCharaEpisode [id];
					}
					break;
				}
				if (mstUnlockInfo != null) {
					this.releasedMessageList.Add (mstUnlockInfo.releaseMessage);
				}
			}
		}
	}
}
