	/*
	 * Holds one action spot for a room character: its cell, an in-use flag, the owning content,
	 * and a validity flag that starts false until SetVaild is called.
	 */
	using UnityEngine;

	/// <summary>
	/// ルーム内キャラクター用のアクション情報.
	/// </summary>
	public class RoomActionPoint
	{
		public RoomAxis cell;
		public bool isUsing;

		public bool isValid { get; private set; }
		public RoomContentBase content { get; private set; }

		public RoomActionPoint( RoomContentBase content )
		{
			this.content = content;
			this.isValid = false;
		}

		public void SetVaild( bool isValid )
		{
			this.isValid = isValid;
		}
	}
