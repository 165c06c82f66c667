/*
 * Moves the object along negative z by speed each frame once ActionStart is called, then snaps it
 * back to the position recorded in Start and stops until the next call.
 */
using UnityEngine;

public class GMSortMainBelt : MonoBehaviour {
    [SerializeField]
    private float speed;

    private bool isStartFlg = false;

    Vector3 startPos;

    // Use this for initialization
    void Start () {
        startPos = this.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        if(isStartFlg) {
            MoveAction();
        }
	}

    public void ActionStart(float columnSpacing) {
        isStartFlg = true;
    }

    void MoveAction()
    {
        Vector3 pos = this.transform.position;
         // With startPos.z 0 and speed 1, z runs 0, -1, -2, -3, and on the next frame -3 is below
         // -2, so the object resets and stops.
         if(this.transform.position.z >= -2) {
            // Steps back by speed while z is still above startPos.z - 6; otherwise jumps forward 6
            // units.
            this.transform.position = pos.z > startPos.z - 6 ? new Vector3(pos.x, pos.y, pos.z -= speed) : new Vector3(pos.x, pos.y, pos.z + 6);
        }
        else {
            this.transform.position = startPos;
            isStartFlg = false;
        }
    }
    
}
