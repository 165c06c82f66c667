using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State of one puzzle-shoot run: the stream of units on the track (a linked list, First is the
/// lead nearest the goal, Last the tail at the start), its speed and level, the loaded and next
/// bullet, combos and score, the unit and battery skills, the stages and their times, and the
/// temporary save data. Times are in milliseconds, distances in track progress units.
/// </summary>
public class GMPuzzleContext
{
	/// <summary>
	/// Unit skills. SLOW, STOP and REVERSE change the stream for SKILL_TIME; the others arm the
	/// battery for SKILL_TIME. Master skill ids are 1-based: id 1 is SLOW.
	/// </summary>
	public enum SKILL
	{
		SLOW,
		STOP,
		REVERSE,
		BOW,
		BOMB,
		BURST,
		VIRUS,
	}

	public delegate GameObject AddUnitDelegate();
	public delegate void RemoveUnitsDelegate();

	private const int SKILL_TIME = 10000;

	//----------------------------------
	//  settings.
	//----------------------------------
	public string[] unitAttribName { get; private set; }
	public string[] unitSkillName { get; private set; }
	public int cfStageInitPuzzleCount { get; private set; }
	public int cfStageClearPuzzleCount { get; private set; }
	public int[] cfStageMapId { get; private set; }
	public int[] cfBonusStageMapId { get; private set; }
	public GameObject[] prefabStages { get; private set; }

	private int numEraseCount;
	private int speedUpCount;
	private float speedUpRate;
	private int speedUpTimes;
	private int puzzleCount;
	private int wildCardRatio;
	private int basePoint;
	private int comboAddPoint;
	private int bonusAddPoint;
	private int initialBonusTime;
	private int[] stageTimeLimit;
	private int[] skillIds;
	private int[] skillRatio;
	private int initialAddSpan;
	private float minDistance = 32.0f;
	private GMPuzzleMain controller;

	//----------------------------------
	//  state.
	//----------------------------------
	public GMPuzzleTrack Track { get; private set; }
	public GMPuzzleTimeCount UnitTime { get; private set; }
	public GMPuzzleTimeCount PlayTime { get; private set; }
	public int StageTime { get; private set; }
	public int BonusTime { get; private set; }
	public int NowStage { get; private set; }
	public int Level { get; private set; }
	public int Score { get; private set; }
	public int NowBullet { get; private set; }
	public int NextBullet { get; private set; }
	public bool isPause { get; set; }
	public bool isFlow { get; set; }
	public bool isShoot { get; set; }
	public bool isPlay { get; private set; }
	public bool isBatterySkill { get; private set; }
	public SKILL nowBatterySkill { get; private set; }

	/// <summary>
	/// Progress of the lead unit, 0 with no units.
	/// </summary>
	public float NowProgress
	{
		get { return units.Count == 0 ? 0f : units.First.Value.nowProgress; }
	}

	private LinkedList<GMPuzzleUnitInfo> units = new LinkedList<GMPuzzleUnitInfo>();
	private int eraseCount;
	private int combo;
	private bool isFlowSkill;
	private SKILL nowFlowSkill;
	private int flowSkillEnd;
	private int batterySkillEnd;

	public GMPuzzleContext(int numEraseCount, int speedUpCount, float speedUpRate, string[] spriteNames, string[] skillNames)
	{
		this.numEraseCount = numEraseCount;
		this.speedUpCount = speedUpCount;
		this.speedUpRate = speedUpRate;
		unitAttribName = spriteNames;
		unitSkillName = skillNames;
		UnitTime = new GMPuzzleTimeCount();
		PlayTime = new GMPuzzleTimeCount();
		isFlow = true;
		Level = 1;
	}

	public void SetController(GMPuzzleMain controller)
	{
		this.controller = controller;
	}

	/// <summary>
	/// Master settings. The puzzle counts are percentages of the track length (the stream is
	/// fed to init before play, and a stage is cleared when the lead falls back below clear);
	/// puzzleCount is the number of colours (attributes 1..puzzleCount, 0 being the wildcard);
	/// the ratios are percentages; every speedUpCount erased units raise the level, at most
	/// speedUpTimes times; stage time limits are in seconds.
	/// </summary>
	public void SetDifficulty(int stageInitPuzzleCount, int stageClearPuzzleCount, int puzzleCount, int wildCardRatio,
		int speedUpCount, int speedUpTimes, int basePoint, int comboAddPoint, int bonusAddPoint, int bonusTime,
		int[] stageTimeLimit, int[] stageMapId, int[] skillIds, int[] skillRatio, int[] bonusStageMapId)
	{
		cfStageInitPuzzleCount = stageInitPuzzleCount;
		cfStageClearPuzzleCount = stageClearPuzzleCount;
		this.puzzleCount = puzzleCount;
		this.wildCardRatio = wildCardRatio;
		if(speedUpCount > 0)
		{
			this.speedUpCount = speedUpCount;
		}
		this.speedUpTimes = speedUpTimes;
		this.basePoint = basePoint;
		this.comboAddPoint = comboAddPoint;
		this.bonusAddPoint = bonusAddPoint;
		initialBonusTime = bonusTime;
		this.stageTimeLimit = stageTimeLimit;
		cfStageMapId = stageMapId;
		this.skillIds = skillIds;
		this.skillRatio = skillRatio;
		cfBonusStageMapId = bonusStageMapId;
	}

	public void SetStages(GameObject[] stages)
	{
		prefabStages = stages;
	}

	public void SetTrack(GMPuzzleTrack track)
	{
		Track = track;
	}

	#region stage
	/// <summary>
	/// Starts a new run: a unit enters every addSpan ms at level 1.
	/// </summary>
	public void InitStage(int addSpan)
	{
		initialAddSpan = addSpan;
		NowStage = 0;
		Score = 0;
		Level = 1;
		eraseCount = 0;
		combo = 0;
		BonusTime = initialBonusTime;
		NowBullet = randomBullet();
		NextBullet = randomBullet();
	}

	public void NextStage()
	{
		NowStage++;
		StageTime = stageTimeLimit[(NowStage - 1) % stageTimeLimit.Length] * 1000;
		clearStage();
	}

	/// <summary>
	/// The bonus stage is stage 0 and lasts the time saved up from stages cleared early.
	/// </summary>
	public void BonusStage()
	{
		NowStage = 0;
		StageTime = BonusTime;
		clearStage();
	}

	public void PlayStart()
	{
		PlayTime.Reset();
		UnitTime.Reset();
		isPlay = true;
		isShoot = true;
		isFlow = true;
	}

	/// <summary>
	/// Ends play on the stage. The time left on a regular stage is saved up for the bonus stage;
	/// the bonus stage uses it up.
	/// </summary>
	public void FinishStage()
	{
		if(NowStage > 0)
		{
			BonusTime += Mathf.Max(0, StageTime - PlayTime.Now);
		}
		else
		{
			BonusTime = 0;
		}
		isPlay = false;
		isShoot = false;
		isFlowSkill = false;
		isBatterySkill = false;
	}

	public void ExtendTime(int time)
	{
		StageTime += time;
	}

	private void clearStage()
	{
		if(controller != null)
		{
			controller.RemoveAllUnits();
		}
		units.Clear();
		isPlay = false;
		isShoot = false;
		isFlow = true;
		isFlowSkill = false;
		isBatterySkill = false;
	}
	#endregion

	#region stream
	/// <summary>
	/// Moves the stream by time ms: the chain touching the tail advances one spacing per add span
	/// (faster with each level; slower, stopped or backwards under a stream skill) and pushes any
	/// unit it reaches; units ahead of a gap wait. A hidden unit (negative progress) is always kept
	/// queued behind the start.
	/// </summary>
	public void AddProgress(int time, float minDistance, AddUnitDelegate addUnit)
	{
		this.minDistance = minDistance;
		float span = initialAddSpan / Mathf.Pow(speedUpRate, Level - 1);
		float dist = time * minDistance / span;
		if(isFlowSkill)
		{
			switch(nowFlowSkill)
			{
			case SKILL.SLOW:	dist *= 0.5f; break;
			case SKILL.STOP:	dist = 0f; break;
			case SKILL.REVERSE:	dist = -dist; break;
			}
		}

		if(dist < 0f)
		{
			foreach(GMPuzzleUnitInfo info in new List<GMPuzzleUnitInfo>(units))
			{
				info.AddProgress(dist);
			}
		}
		else if(units.Count > 0 && dist > 0f)
		{
			units.Last.Value.AddProgress(dist);
			pushAhead(units.Last, minDistance);
		}

		while(units.Count == 0 || units.Last.Value.nowProgress >= 0f)
		{
			float progress = (units.Count == 0) ? -minDistance : units.Last.Value.nowProgress - minDistance;
			GMPuzzleUnitInfo info = new GMPuzzleUnitInfo(this, Random.Range(1, puzzleCount + 1), progress, addUnit());
			info.SetNode(units.AddLast(info));
			int skill = randomSkill();
			if(skill >= 0)
			{
				info.SetSkill((SKILL)skill);
			}
			info.AddProgress(0f);
		}
	}

	/// <summary>
	/// Places a unit just inserted by a shot one spacing ahead of the unit behind it (or behind the
	/// unit ahead, at the tail) and pushes the units ahead so none is closer than a spacing.
	/// </summary>
	public void RecalcByNodePush(LinkedListNode<GMPuzzleUnitInfo> node, float minDistance)
	{
		GMPuzzleUnitInfo info = node.Value;
		float target = (node.Next != null) ? node.Next.Value.nowProgress + minDistance
			: (node.Previous != null) ? node.Previous.Value.nowProgress - minDistance : info.nowProgress;
		info.AddProgress(target - info.nowProgress);
		pushAhead(node, minDistance);
	}

	/// <summary>
	/// Pulls the units ahead of node back so each sits one spacing ahead of the one behind it.
	/// </summary>
	public void RecalcByNodePull(LinkedListNode<GMPuzzleUnitInfo> node, float minDistance)
	{
		for(var p = node; p.Previous != null; p = p.Previous)
		{
			GMPuzzleUnitInfo ahead = p.Previous.Value;
			ahead.AddProgress(p.Value.nowProgress + minDistance - ahead.nowProgress);
		}
	}

	/// <summary>
	/// After an erase, the chain ahead of the gap (node and the units touching it ahead) rolls
	/// back. If the units on both sides of the gap share a colour it rolls back until it touches,
	/// and numEraseCount or more in a row then erase as a chain (a further combo); otherwise it
	/// rolls back no further than target and never into the chain behind.
	/// </summary>
	public void Pullback(LinkedListNode<GMPuzzleUnitInfo> node, float target, float minDistance)
	{
		if(node == null || node.List == null)
		{
			return;
		}
		LinkedListNode<GMPuzzleUnitInfo> behind = node.Next;
		float dest = target;
		bool isMatch = false;
		if(behind != null)
		{
			isMatch = behind.Value.unitAttrib == node.Value.unitAttrib;
			dest = isMatch ? behind.Value.nowProgress + minDistance : Mathf.Max(target, behind.Value.nowProgress + minDistance);
		}
		float shift = dest - node.Value.nowProgress;
		if(shift < 0f)
		{
			var chain = new List<GMPuzzleUnitInfo>();
			for(var p = node; p != null; p = p.Previous)
			{
				if(p != node && p.Value.nowProgress - p.Next.Value.nowProgress > minDistance * 1.01f)
				{
					break;
				}
				chain.Add(p.Value);
			}
			foreach(GMPuzzleUnitInfo info in chain)
			{
				info.AddProgress(shift);
			}
		}
		if(isMatch && node.Value.GetContinuousCount() >= numEraseCount)
		{
			node.Value.RemoveSameColor(minDistance, 1);
		}
	}

	private void pushAhead(LinkedListNode<GMPuzzleUnitInfo> node, float minDistance)
	{
		for(var p = node; p.Previous != null; p = p.Previous)
		{
			GMPuzzleUnitInfo ahead = p.Previous.Value;
			float gap = ahead.nowProgress - p.Value.nowProgress;
			if(gap >= minDistance)
			{
				break;
			}
			ahead.AddProgress(minDistance - gap);
		}
	}
	#endregion

	#region bullet
	public void FireBullet()
	{
		NowBullet = NextBullet;
		NextBullet = randomBullet();
	}

	public void ChangeBullet()
	{
		int tmp = NowBullet;
		NowBullet = NextBullet;
		NextBullet = tmp;
	}

	private int randomBullet()
	{
		if(Random.Range(0, 100) < wildCardRatio)
		{
			return 0;
		}
		return Random.Range(1, puzzleCount + 1);
	}
	#endregion

	#region score
	public void ComboReset()
	{
		combo = 0;
	}

	/// <summary>
	/// Counts one erased group since the last shot and reports it to the panel's skill combos.
	/// </summary>
	public int AddCombo()
	{
		combo++;
		if(controller != null)
		{
			controller.AddCombo(combo);
		}
		return combo;
	}

	/// <summary>
	/// One erased unit: basePoint, plus comboAddPoint for each group before it in the same combo,
	/// plus bonusAddPoint on the bonus stage. Every speedUpCount units the level goes up.
	/// </summary>
	public void AddErase()
	{
		eraseCount++;
		Score += basePoint + comboAddPoint * Mathf.Max(0, combo - 1) + (NowStage == 0 ? bonusAddPoint : 0);
		Level = Mathf.Min(1 + eraseCount / Mathf.Max(1, speedUpCount), 1 + speedUpTimes);
	}
	#endregion

	#region skill
	/// <summary>
	/// Runs the skill of an erased unit; attr, the unit's colour, does not change the skill.
	/// </summary>
	public void ExecSkill(SKILL skill, int attr)
	{
		switch(skill)
		{
		case SKILL.SLOW:
		case SKILL.STOP:
		case SKILL.REVERSE:
			isFlowSkill = true;
			nowFlowSkill = skill;
			flowSkillEnd = PlayTime.Now + SKILL_TIME;
			break;
		default:
			isBatterySkill = true;
			nowBatterySkill = skill;
			batterySkillEnd = PlayTime.Now + SKILL_TIME;
			break;
		}
	}

	public void UpdateSkill()
	{
		int now = PlayTime.Now;
		if(isFlowSkill && (!isPlay || now >= flowSkillEnd))
		{
			isFlowSkill = false;
		}
		if(isBatterySkill && (!isPlay || now >= batterySkillEnd))
		{
			isBatterySkill = false;
		}
	}

	/// <summary>
	/// Thunder: erases every unit on the line from pos along dir (world space).
	/// </summary>
	public void BurstAttack(Vector3 pos, Vector2 dir)
	{
		foreach(GMPuzzleUnitInfo info in unitsOnLine(pos, dir))
		{
			info.RemoveThis(-1);
		}
	}

	/// <summary>
	/// Bomb: erases the first unit on the line from pos along dir and every unit within two
	/// spacings of it.
	/// </summary>
	public void BombAttack(Vector3 pos, Vector2 dir)
	{
		List<GMPuzzleUnitInfo> hits = unitsOnLine(pos, dir);
		if(hits.Count == 0)
		{
			return;
		}
		Vector3 center = hits[0].objUnit.transform.position;
		float radius = 2.0f * worldSpacing(hits[0]);
		foreach(GMPuzzleUnitInfo info in new List<GMPuzzleUnitInfo>(units))
		{
			if(Vector3.Distance(info.objUnit.transform.position, center) <= radius)
			{
				info.RemoveThis(-1);
			}
		}
	}

	/// <summary>
	/// Virus: erases every unit of the colour hit.
	/// </summary>
	public void VirusAttack(int attr)
	{
		foreach(GMPuzzleUnitInfo info in new List<GMPuzzleUnitInfo>(units))
		{
			if(info.unitAttrib == attr)
			{
				info.RemoveThis(-1);
			}
		}
	}

	/// <summary>
	/// Shown units within half a spacing of the ray, nearest first.
	/// </summary>
	private List<GMPuzzleUnitInfo> unitsOnLine(Vector3 pos, Vector2 dir)
	{
		Vector3 d = new Vector3(dir.x, dir.y, 0f).normalized;
		var hits = new List<KeyValuePair<float, GMPuzzleUnitInfo>>();
		foreach(GMPuzzleUnitInfo info in units)
		{
			if(info.nowProgress < 0f)
			{
				continue;
			}
			Vector3 v = info.objUnit.transform.position - pos;
			v.z = 0f;
			float t = Vector3.Dot(v, d);
			if(t > 0f && (v - d * t).magnitude <= worldSpacing(info) / 2.0f)
			{
				hits.Add(new KeyValuePair<float, GMPuzzleUnitInfo>(t, info));
			}
		}
		hits.Sort((a, b) => a.Key.CompareTo(b.Key));
		return hits.ConvertAll(h => h.Value);
	}

	private float worldSpacing(GMPuzzleUnitInfo info)
	{
		Transform parent = info.objUnit.transform.parent;
		return minDistance * (parent != null ? parent.lossyScale.x : 1f);
	}
	#endregion

	#region save
	public AppData CreateSaveData(int stepNo, int savePoint)
	{
		TreeData data = TreeData.Map;
		data["step"] = (TreeData)stepNo;
		data["save_point"] = (TreeData)savePoint;
		data["stage"] = (TreeData)NowStage;
		data["score"] = (TreeData)Score;
		data["erase"] = (TreeData)eraseCount;
		data["bonus_time"] = (TreeData)BonusTime;
		data["remain_time"] = (TreeData)(StageTime - (isPlay ? PlayTime.Now : 0));
		data["bullet"] = (TreeData)NowBullet;
		data["next_bullet"] = (TreeData)NextBullet;
		TreeData list = TreeData.Array;
		foreach(GMPuzzleUnitInfo info in units)
		{
			TreeData unit = TreeData.Map;
			unit["attr"] = (TreeData)info.unitAttrib;
			unit["progress"] = (TreeData)info.nowProgress;
			unit["skill"] = (TreeData)(info.isSkill ? (int)info.nowSkill : -1);
			list[-1] = unit;
		}
		data["units"] = list;
		return data;
	}

	/// <summary>
	/// Restores the run from save data and returns its save point, or -1 when there is none. The
	/// stage clock restarts with the time that was left.
	/// </summary>
	public int RestoreGame(AppData data)
	{
		if(data == null || !data.ContainsKey("save_point"))
		{
			return -1;
		}
		NowStage = (int)data["stage"];
		Score = (int)data["score"];
		eraseCount = (int)data["erase"];
		Level = Mathf.Min(1 + eraseCount / Mathf.Max(1, speedUpCount), 1 + speedUpTimes);
		BonusTime = (int)data["bonus_time"];
		StageTime = (int)data["remain_time"];
		NowBullet = (int)data["bullet"];
		NextBullet = (int)data["next_bullet"];
		int savePoint = (int)data["save_point"];
		PlayTime.Reset();
		UnitTime.Reset();
		isPlay = (int)data["step"] >= 2;
		isFlow = true;
		return savePoint;
	}

	public void RestoreStream(AppData data, AddUnitDelegate addUnit, RemoveUnitsDelegate removeUnits)
	{
		removeUnits();
		units.Clear();
		AppData list = data["units"];
		int count = (list == null || list.Count == null) ? 0 : list.Count.Value;
		for(int i = 0; i < count; i++)
		{
			AppData unit = list[i];
			GMPuzzleUnitInfo info = new GMPuzzleUnitInfo(this, (int)unit["attr"], (float)unit["progress"], addUnit());
			info.SetNode(units.AddLast(info));
			int skill = (int)unit["skill"];
			if(skill >= 0)
			{
				info.SetSkill((SKILL)skill);
			}
			info.AddProgress(0f);
		}
	}
	#endregion

	/// <summary>
	/// Skill id for a new unit: each listed skill (1-based master id) gets its ratio in percent;
	/// -1 when none is drawn.
	/// </summary>
	private int randomSkill()
	{
		if(skillIds == null || skillRatio == null)
		{
			return -1;
		}
		int r = Random.Range(0, 100);
		for(int i = 0; i < skillIds.Length && i < skillRatio.Length; i++)
		{
			if(r < skillRatio[i])
			{
				return skillIds[i] - 1;
			}
			r -= skillRatio[i];
		}
		return -1;
	}
}
