/*
 * Per-stage settings with private setters: the constructor fills the score bonus, the time bonus
 * and the first three delete quotas, and callers only read them.
 */
using UnityEngine;

public class GMMatchPuzzleStage
{
	public GMMatchPuzzleStage( int plusScore, int plusTime, int puzzle1DeleteQuota, int puzzle2DeleteQuota, int puzzle3DeleteQuota )
	{
		this.plusScore			= plusScore;
		this.plusTime			= plusTime;
		this.puzzle1DeleteQuota	= puzzle1DeleteQuota;
		this.puzzle2DeleteQuota	= puzzle2DeleteQuota;
		this.puzzle3DeleteQuota	= puzzle3DeleteQuota;
	}
	public int plusScore		{ get; private set; }
	public int plusTime			{ get; private set; }
	public int puzzle1DeleteQuota		{ get; private set; }
	public int puzzle2DeleteQuota		{ get; private set; }
	public int puzzle3DeleteQuota		{ get; private set; }
	public int puzzle4DeleteQuota		{ get; private set; }
	public int puzzle5DeleteQuota		{ get; private set; }
}
