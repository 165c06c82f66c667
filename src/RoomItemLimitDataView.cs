/*
 * Fills a fixed text into the bar label at Awake, and the user's room storage count and limit into
 * the storage label.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomItemLimitDataView : PrefabBehaviour
{
		[SerializeField]
		private Text txtBarItemLimitCount;
		[SerializeField]
		private Text txtStorageItemLimitCount;
		public override void Awake()
		{
			this.txtBarItemLimitCount.text = "15 / 30";
			// With a count of 12 and a limit of 50 the label reads "12 / 50".
			string text = Cache.user.param.roomStorageCount.ToString() + " / " + Cache.user.param.roomStorageLimit.ToString();
			this.txtStorageItemLimitCount.text = text;
			base.ViewActionInstantiate();
			base.Awake();
		}
}
