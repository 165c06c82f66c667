/*
 * Ripples a tap outward through moveList. The tapped object goes to ResetTweenTrans at once. Then,
 * every 0.2 seconds, the entries one slot further above and below its index follow, so the effect
 * spreads from the tapped slot toward both ends of the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
 
 
public class Follow : MonoBehaviour {
	public List<GameObject> moveList;
  public GameObject target;
  /// <summary>
  /// Index of the tapped object inside moveList; OnTap sets it from the object's name, and each
  /// TrackingObject coroutine reads it on every step as the starting slot.
  /// </summary>
  int x;
  void Start() {
  }
 
  // Update is called once per frame
  void Update () {
		
	}

  public void OnTap(GameObject obj){
    target = obj;
    ResetTweenTrans(target.GetComponentInChildren<TweenPositionTo>(), obj.transform);
    // Only the names A to E map to slots 0 to 4; any other name leaves x at the previous tap's
    // value, or 0 before any tap.
    switch (obj.name)
    {
      case "A":
        x = 0;
        break;
      case "B":
        x = 1;
        break;
      case "C":
        x = 2;
        break;
      case "D":
        x = 3;
        break;
      case "E":
        x = 4;
        break;
    }
    // Each tap starts a new coroutine without stopping earlier ones, so rapid taps run several
    // ripples at once, all reading the shared x.
    StartCoroutine(TrackingObject());


  }
  IEnumerator TrackingObject(){
    var cnt = 1;
    // Runs moveList.Count − 1 steps whatever x is; e.g. x = 2 in a five-item list touches slots 1
    // and 3, then 0 and 4, then waits twice more with nothing in range.
    while(cnt < moveList.Count){
      yield return new WaitForSeconds(.2f);
      var listUp = x- cnt;
      if(listUp >= 0){
        ResetTweenTrans(moveList[listUp].GetComponentInChildren<TweenPositionTo>(), moveList[x-cnt].transform);
      }
      var listDown = x+ cnt;
      if(listDown < moveList.Count){
        ResetTweenTrans(moveList[listDown].GetComponentInChildren<TweenPositionTo>(), moveList[x+cnt].transform);
      }
      cnt ++;
    }
   


  }
  void ResetTweenTrans(TweenPositionTo tweenPos, Transform trans){
  }
}
