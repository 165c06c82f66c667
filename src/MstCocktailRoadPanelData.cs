/*
 * Holds one cocktail-road panel row and resolves its links to other master tables only when they
 * are read. SetData stores just the ids and comma-separated id lists. The panelEffectData,
 * lockConditionData and panelConditionDataList getters look those up in Cache.mst on first use, so
 * those caches must be loaded before the getters run. row, column and top are not touched by
 * SetData and keep their defaults until SetRowAndColumn and the top setter are called.
 */
using UnityEngine;
using System.Collections.Generic;

public class MstCocktailRoadPanelData : MstBaseData
{
	private CocktailRoadTopPanelController _top;
	private MstCocktailRoadPanelEffectData _panelEffectData;

    public List<MstCocktailRoadPanelConditionData> _panelConditionDataList;
	public List<MstCocktailRoadPanelConditionData> _panelSpecialConditionDataList;

	public MstCocktailRoadPanelData(AppData data) 
	{
		SetData(data);
	}

	/// <summary> パネルID. </summary>
	public int panelId  { get; private set; }

	/// <summary> 解放条件ID. </summary>
	public string panelLockConditionIds  { get; private set; }

	/// <summary> パネル効果ID. </summary>
	public int panelEffectId  { get; private set; }

	/// <summary> パネル効果条件ID. </summary>
	public string panelConditionIds  { get; private set; }

	/// <summary> パネル特別効果条件ID. </summary>
	public string panelSpecialConditionId  { get; private set; }

	/// <summary> 最終パネルフラグ. </summary>
	public bool isLastPanel  { get; private set; }

	/// <summary> 解放に必要なカクテルストーン数. </summary>
	public int releaseStoneValue { get; private set; }

	/// <summary> パネルの状態. </summary>
	public DEFINE_APP.COCKTAILROAD.PANEL_STATUS panelStatus { get; private set; }

	public CocktailRoadTopPanelController top
    {
		get
        {
			return _top;
		}
		set
        {
			_top = value;
		}
	}

	public int row { get; private set; }
	public int column { get; private set; }

	public void SetRowAndColumn(int row, int column)
	{
		this.row = row;
		this.column = column;
	}

	public MstCocktailRoadPanelEffectData panelEffectData 
	{
		get
		{
			if (_panelEffectData == null)
				{
					// The dictionary indexer throws if panelEffectId has no entry. After one
					// successful lookup the result is kept in _panelEffectData.
					_panelEffectData = Cache.mst.cocktailRoadPanelEffect[panelEffectId];
				}
			return _panelEffectData;
		}

		private set
		{
			_panelEffectData = value;
		}
	}

	public MstCocktailRoadPanelConditionData _lockConditionData { get; private set; }
	public MstCocktailRoadPanelConditionData lockConditionData 
	{
		get
		{
			if (_lockConditionData == null)
				{
					// Every entry in the comma list must parse as an int and exist in the cache,
					// otherwise int.Parse or the indexer throws. If several entries are UNLOCK
					// conditions the last one wins, so "3,7" with both UNLOCK gives 7. If none
					// match, the field stays null and the scan repeats on the next read.
					string[] lockConditionIds = panelLockConditionIds.Split(',');

					foreach(string lockConditionId in lockConditionIds)
					{
						var id = int.Parse(lockConditionId);
						var panelConditionData = Cache.mst.cocktailRoadPanelCondition[id];
						if (panelConditionData.panelConditionType == (int) DEFINE_APP.COCKTAILROAD.PANEL_CONDTION_TYPE.UNLOCK)
						{
							_lockConditionData = panelConditionData;
						}
					}
				}
			return _lockConditionData;
		}
	}

    public List<MstCocktailRoadPanelConditionData> panelConditionDataList
    {
		get
        {
			// The list is rebuilt when it is null or empty, so a panel with no EFFECT conditions
			// scans its ids again on every read. Unlike the lock lookup, ids missing from the
			// cache are skipped instead of throwing.
			if (_panelConditionDataList == null || _panelConditionDataList.Count == 0)
			{
				_panelConditionDataList = new List<MstCocktailRoadPanelConditionData>();

                string[] effectConditionIds = panelConditionIds.Split(',');

                foreach(string effectConditionId in effectConditionIds)
                {
                    var id = int.Parse(effectConditionId);
					if(Cache.mst.cocktailRoadPanelCondition.ContainsKey(id)) {
						var panelConditionData = Cache.mst.cocktailRoadPanelCondition[id];
						if (panelConditionData.panelConditionType == (int) DEFINE_APP.COCKTAILROAD.PANEL_CONDTION_TYPE.EFFECT)
						{
							_panelConditionDataList.Add(panelConditionData);
						}
					}
                }
			}
			return _panelConditionDataList;
		}
	}

	public List<MstCocktailRoadPanelConditionData> panelSpecialConditionDataList
	{
		get
		{
			// Only guarantees a non-null list. Nothing here adds to it, and an empty list is
			// replaced by a new empty one on each read.
			if (_panelSpecialConditionDataList == null || _panelSpecialConditionDataList.Count == 0)
			{
				_panelSpecialConditionDataList = new List<MstCocktailRoadPanelConditionData>();
			}
			return _panelSpecialConditionDataList;
		}
	}


	/// <summary>
	/// MstCocktailRoadPanelデータを詰める
	/// </summary>
	/// <param name="panelParam">AppData.</param>
	public override void SetData(AppData panelParam) 
	{
		panelId = (int)panelParam["panel_id"];
		panelLockConditionIds = (string)panelParam["lock_release_condition_id"];
		// The panel_effect_ids column is read as a single int and used as the key for
		// panelEffectData.
		panelEffectId = (int)panelParam["panel_effect_ids"];
		panelConditionIds = (string)panelParam["effect_condition_ids"];
		releaseStoneValue = (int)panelParam["release_stone_value"];
	}
}
