/*
 * Activates only the targets whose world position lies inside the limit transforms that are set,
 * rechecking whenever the trigger's x or y position changes. Targets come singly, from a parent's
 * children, or from a list. The first target added becomes the trigger unless AddTargetParent
 * makes the parent the trigger. CheckActiveObjects needs a trigger, because it reads the trigger's
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListDisplayChecker : ContentsBehaviour {
	public Transform topLimit;
	public Transform bottomLimit;
	public Transform rightLimit;
	public Transform leftLimit;
	public Transform checkTrigger;
	private Vector2 prePosition;
	private List<Transform> targetList = new List<Transform>();

	/// <summary>
	/// Replaces the list without changing the active state of earlier targets.
	/// </summary>
	public void ResetTargetList () {
		targetList = new List<Transform>();
	}
	public void AddTarget ( Transform target ) {
		if ( targetList == null ) {
			ResetTargetList();
		}
		if ( checkTrigger == null ) {
			checkTrigger = target;
		}
		targetList.Add( target );
	}
	public void AddTargetParent ( Transform parent ) {
		if ( parent == null ) {
			return;
		}
		checkTrigger = parent;
		foreach ( Transform child in parent ) {
			AddTarget( child );
		}
		CheckActiveObjects();
	}
	public void AddTargetList( List<Transform> targetList ) {
		if ( targetList == null || targetList.Count == 0 ) {
			return;
		}
		foreach ( Transform target in targetList ) {
			AddTarget( target );
		}
		CheckActiveObjects();
	}

	public void CheckActiveObjects () {
		UpdateActivate();
		prePosition = checkTrigger.position;
	}
	
	void Update () {
		if ( checkTrigger == null ) {
			return;
		}
		Vector2 pos = checkTrigger.position;
		// Only x and y are compared, so movement along z alone triggers no recheck.
		if ( pos != prePosition ) {
			UpdateActivate();
			prePosition = pos;
		}
	}

	private void UpdateActivate () {
		if ( targetList == null || targetList.Count == 0 ) {
			return;
		}
		Transform minY = null;
		Transform maxY = null;
		Transform minX = null;
		Transform maxX = null;
		foreach ( Transform target in targetList ) {
			if ( target == null ) {
				continue;
			}
			bool isDisplay = CheckDisplay( target );
			target.gameObject.SetActive( isDisplay );
			// Despite the names, minY ends as the highest target and maxY as the lowest, minX as
			// the rightmost and maxX as the leftmost, with x ties going to the later target.
			if ( topLimit != null || bottomLimit != null ) {
				if ( minY == null || minY.position.y < target.position.y ) {
					minY = target;
				}
				if ( maxY == null || maxY.position.y > target.position.y ) {
					maxY = target;
				}
			}
			if ( rightLimit != null || leftLimit != null ) {
				if ( minX == null || minX.position.x <= target.position.x ) {
					minX = target;
				}
				if ( maxX == null || maxX.position.x >= target.position.x ) {
					maxX = target;
				}
			}
		}
		// Those extreme targets are reactivated even when they fall outside the limits.
		UtilComponent.SetActive( minY, true );
		UtilComponent.SetActive( maxY, true );
		UtilComponent.SetActive( minX, true );
		UtilComponent.SetActive( maxX, true );
	}

	private bool CheckDisplay ( Transform target ) {
		Vector3 pos = target.position;
		if ( topLimit != null ) {
			if ( topLimit.position.y < pos.y ) {
				return false;
			}
		}
		if ( bottomLimit != null ) {
			if ( bottomLimit.position.y > pos.y ) {
				return false;
			}
		}
		if ( rightLimit != null ) {
			if ( rightLimit.position.x < pos.x ) {
				return false;
			}
		}
		if ( leftLimit != null ) {
			if ( leftLimit.position.x > pos.x ) {
				return false;
			}
		}
		return true;
	}
}
