	/*
	 * Tracks one avatar navigation request through three states. Set stores the target grid and
	 * action point and marks the request waiting, Execute marks it running, and Finish marks it
	 * done and clears both targets. A new instance starts finished with no target.
	 */
	using UnityEngine;

	/// <summary>
	/// ルーム内アバターのナビゲーション情報.
	/// </summary>
	public class RoomAvatarNavigationInfo
	{
		enum STATE
		{
			FINISH,
			WAITING,
			EXECUTE
		}

		private STATE currentState;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RoomAvatarNavigationInfo()
		{
			Finish();
		}

		public RoomGridFloor targetGrid { get; private set; }
		public RoomActionPoint actionPoint { get; private set; }

		public bool isWaiting
		{
			get { return ( this.currentState == STATE.WAITING ); }
		}

		public bool isExecute
		{
			get { return ( this.currentState == STATE.EXECUTE ); }
		}

		public bool isFinished
		{
			get { return ( this.currentState == STATE.FINISH ); }
		}

		public void Set( RoomGridFloor targetGrid, RoomActionPoint actionPoint )
		{
			this.currentState = STATE.WAITING;
			this.targetGrid = targetGrid;
			this.actionPoint = actionPoint;
		}

		public void Execute()
		{
			this.currentState = STATE.EXECUTE;
		}

		public void Finish()
		{
			this.currentState = STATE.FINISH;
			this.targetGrid = null;
			this.actionPoint = null;
		}
	}
