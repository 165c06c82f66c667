/*
 * Records play events as a list of timelines, one per Start call, and reads them back in replay
 * mode through a timeline cursor and a per-timeline event cursor. Recording calls do nothing while
 * replay is on, and reading calls return null or false while it is off. The expected order is to
 * record with replay off, call SetReplay(true) and SeekTop, then walk events with GetItem and
 * NextItem and move between runs with NextTL.
 */
using System.Collections.Generic;
using UnityEngine;

public class GMZigZagPlayLog {
    #region Log Item Class

    /// <summary>
    /// Every event carries the runner's local position and direction at that moment.
    /// </summary>
    public abstract class EventLog {
        protected EventLog (Vector3 localpos, Vector3 dir) {
            this.localpos = localpos;
            this.dir = dir;
        }

        public Vector3 localpos { get; private set; }
        public Vector3 dir { get; private set; }

        public void GetLog () {
        }
    }

    public class StartLog : EventLog {
        public StartLog (int blockId, Vector3 localpos, Vector3 dir) : base ( localpos, dir ) {
            this.blockId = blockId;
        }

        public int blockId { get; private set; }
    }

    public class TurnLog : EventLog {
        public TurnLog (int blockId, Vector3 localpos, Vector3 dir) : base ( localpos, dir ) {
            this.blockId = blockId;
        }

        public int blockId { get; private set; }
    }

    public class BeatLog : EventLog {
        public BeatLog (int t, int cnt, Vector3 localpos, Vector3 dir) : base ( localpos, dir ) {
            this.t = t;
            this.cnt = cnt;
        }

        public int t { get; private set; }
        public int cnt { get; private set; }
    }

	public class LoopLog : EventLog {
		public LoopLog(int cnt, Vector3 localpos, Vector3 dir): base( localpos, dir ) {
			loopCnt = cnt;
		}

		public int loopCnt { get; private set; }
	}

	public class TermLog : EventLog {
		public TermLog(Vector3 localpos, Vector3 dir): base( localpos, dir ) {
		}
	}

	public class FinishLog : EventLog {
		public FinishLog(Vector3 localpos, Vector3 dir): base( localpos, dir ) {
		}
	}

	public class DieLog : EventLog {
		public DieLog(Vector3 localpos, Vector3 dir): base( localpos, dir ) {
		}
	}

    /// <summary>
    /// One run's events in order, with its own read cursor that SeekTop must set before NextItem is
    /// called.
    /// </summary>
    private class TimeLine {
        private LinkedListNode<EventLog> logCursor = null;
        private LinkedList<EventLog> lstLog = new LinkedList<EventLog>();

        public TimeLine () {
        }

        public void AddItem (EventLog item) {
            lstLog.AddLast ( item );
        }
		public void SeekTop() {
			logCursor = lstLog.First;
		}
		/// <summary>
		/// Null when the cursor was never set or has run past the last event.
		/// </summary>
		public EventLog GetItem() {
			if( logCursor == null ) return null;
			return logCursor.Value;
		}
		public EventLog NextItem() {
			logCursor = logCursor.Next;
			return GetItem();
		}
    }

    #endregion

    private LinkedListNode<TimeLine> tlCursor = null;
    private bool isReplay = false;
    private LinkedList<TimeLine> lstTL = new LinkedList<TimeLine>();

    public GMZigZagPlayLog () {
        Clear ();
    }

    public void SetReplay (bool is_replay) {
        isReplay = is_replay;
    }

	/// <summary>
	/// Clear leaves tlCursor untouched, so SeekTop is needed before reading again.
	/// </summary>
	public void Clear() {
		lstTL.Clear ();
	}

    private void NewTL () {
        TimeLine tl = new TimeLine ();
        lstTL.AddLast ( tl );
    }
    /// <summary>
    /// Appends to the newest timeline, so a Start must come first; with no timeline, lstTL.Last is
    /// null.
    /// </summary>
    private void AddItem (EventLog item) {
        lstTL.Last.Value.AddItem ( item );
    }

    public void Start (int blockId, Vector3 localpos, Vector3 dir) {
        if( isReplay ) return;
        NewTL ();
        AddItem ( new StartLog ( blockId, localpos, dir ) );
    }

    public void Turn (int blockId, Vector3 localpos, Vector3 dir) {
        if( isReplay ) return;
        AddItem ( new TurnLog ( blockId, localpos,dir ) ); 
    }

    public void Beat (int t, int cnt, Vector3 localpos, Vector3 dir) {
        if( isReplay ) return;
        AddItem ( new BeatLog ( t, cnt, localpos, dir ) );
    }
	public void Loop(int cnt, Vector3 localpos, Vector3 dir) {
		if( isReplay ) return;
		AddItem ( new LoopLog ( cnt, localpos, dir ) );
	}
	public void Term(Vector3 localpos, Vector3 dir) {
		if( isReplay ) return;
		AddItem ( new TermLog ( localpos, dir ) );
	}
	public void TimeUp(Vector3 localpos, Vector3 dir) {
		if( isReplay ) return;
		AddItem ( new FinishLog ( localpos, dir ) );
	}
	public void Die(Vector3 localpos, Vector3 dir) {
		if( isReplay ) return;
		AddItem ( new DieLog ( localpos, dir ) );
	}

	/// <summary>
	/// On an empty log, tlCursor becomes null and GetItem returns null.
	/// </summary>
	public void SeekTop() {
		tlCursor = lstTL.First;
		if( tlCursor != null ) tlCursor.Value.SeekTop ();
	}
	public EventLog GetItem() {
		if( isReplay == false ) return null;
		if( tlCursor == null || tlCursor.Value == null ) return null;
		return tlCursor.Value.GetItem();
	}
	/// <summary>
	/// Returns false once the current timeline is exhausted; tlCursor must not be null here.
	/// </summary>
	public bool NextItem() {
		if( isReplay == false ) return false;
		return ( tlCursor.Value.NextItem () != null );
	}
	/// <summary>
	/// Moves to the next run and rewinds it; past the last run, tlCursor becomes null and GetItem
	/// returns null. For example, Start, Turn, Die, Start, Die gives two timelines of three and two
	/// events.
	/// </summary>
	public void NextTL() {
		if( isReplay == false ) return;
		tlCursor = tlCursor.Next;
		if( tlCursor != null ) tlCursor.Value.SeekTop ();
	}
}
