/*
 * While SetAction(true) is in effect, moves this object along world z by spead on each frame and
 * jumps it back by MOVE_POINT once it is that far past its starting z.
 */
using UnityEngine;

public class GMSortBelt : MonoBehaviour {

    [SerializeField]
    private float spead;
    private const float MOVE_POINT = 5.3f;
    private Vector3 startPos;
    private bool isAction = false;

	// Use this for initialization
	void Start () {
        startPos = this.gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        if (isAction == true)
        {
            MoveAction();
        }
	
	}

    private void MoveAction()
    {
        Vector3 pos = this.gameObject.transform.position;

        // Stepping back by exactly MOVE_POINT keeps any overshoot, e.g. start 0 and z 5.4 become
        // 0.1.
        if (pos.z >= startPos.z + MOVE_POINT)
        {
            this.gameObject.transform.position = new Vector3(pos.x, pos.y,pos.z - MOVE_POINT);
        }
        else
        {
            // pos.z += spead updates the local copy and passes the new value in one step.
            this.gameObject.transform.position = new Vector3(pos.x, pos.y, pos.z += spead);
        }
        
    }

    public void SetAction(bool is_action)
    {
        isAction = is_action;
    }
}
