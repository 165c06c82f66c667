/*
 * One bottle in the context's linked list. Update runs a small state machine: LIST_MOVE shifts the
 * bottle one column for a single frame, ROTATE spins a missed bottle faster each frame, and
 * BACK_MOVE slides it along +z until it is destroyed past z 25. SetAction checks the swipe against
 * the prefab's direction, updates the context's score and counters, removes the bottle from the
 * list and throws it with a Rigidbody force. Trigger contacts then either send it back or destroy
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GMSortUnit : MonoBehaviour {

    private enum UnitStatus
    {
        STAY,
        LIST_MOVE,
        BACK_MOVE,
        ROTATE,
    }

    [SerializeField]
    private GameObject prefabParticle;

    [SerializeField]
    private GMSortStatus.SwipeDirection direction;
    public GMSortStatus.SwipeDirection Direction
    {
        get
        {
            return direction;
        }
    }

    private float columnSpacing;
    bool isBreakFlg;
    UnitStatus status;

    public bool isFirst; /*! 最初の試験管*/
    public LinkedListNode<GMSortUnit> node;
    public int attrib = 0; /*! 色*/

    GMSortContext context;
    float rotateAngle;

    public void SetContext(GMSortContext context)
    {
        this.context = context;
    }

	// Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        switch (status)
        {
        case UnitStatus.LIST_MOVE:
            MoveAction();
            // Moves once per UnitMove call, then falls back to STAY.
            status = UnitStatus.STAY;
            break;
        case UnitStatus.STAY:
            break;
        case UnitStatus.BACK_MOVE:
            UnitBackMove();
            // At 0.1 per frame, a bottle starting from z 0 needs about 250 frames to pass 25.
            if (this.gameObject.transform.position.z > 25f)
            {
                Destroy(this.gameObject);
            }
            break;
        case UnitStatus.ROTATE:
            // rotateAngle grows by 0.2 each frame and is used as that frame's rotation in degrees,
            // so the spin speeds up: 0.2, 0.4, 0.6.
            this.gameObject.transform.Rotate(new Vector3(1, 0, 0), rotateAngle += 0.2f);
            break;
        default:
            break;
        }
    }

    public void Delete() {
        Destroy(this.gameObject);
    }

    public void UnitMove(float columnSpacing) {
        status = UnitStatus.LIST_MOVE;
        this.columnSpacing = columnSpacing;
    }

    public void UnitBackMove()
    {
        Vector3 pos = this.gameObject.transform.position;
        this.gameObject.transform.position = new Vector3(pos.x, pos.y, pos.z += 0.1f);
    }

    public bool IsSuccess(bool is_left) {
        // A LEFT bottle matches a left swipe; a RIGHT bottle matches a right swipe.
        return (direction == GMSortStatus.SwipeDirection.LEFT) ? is_left: !is_left;
    }

    public void SetAction(bool is_left, float t, GameObject targetSuccess, GameObject targetFailed) {
        bool is_success = IsSuccess(is_left);
        if (!is_success)
        {
            status = UnitStatus.ROTATE;
            // A miss resets the combo and starts the spin; the bottle is still thrown below.
            context.Combo = 0;
        }
        else {
            context.Combo++;
        }
        // Each sort is worth plus or minus 10, e.g. 3 hits and 1 miss give 20.
        context.Score += is_success ? 10 : -10;

        if(is_success) {
            // attrib must be below the length of context.Count.
            context.Count[attrib]++;
            context.CheckQuota();
        } else {
            context.Failed++;
        }

        // Removed from the list before the throw, so GMSortMainPanel can flag the new tail as the
        // next bottle.
        context.RemoveBottle(this);

        if(context.isFever && is_success)
        {
            GameObject instance = Instantiate(prefabParticle) as GameObject;
            instance.transform.parent = this.transform;
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;

            // The quaternion (0, sin a, 0, cos a) turns by 2a about y, so a = ±π/4 yaws the
            // particle ±90°, positive for a left swipe.
            float angle = (Mathf.PI / 4f) * (is_left ? 1f : -1f);

            float y = Mathf.Sin(angle);

            instance.transform.localRotation = new Quaternion(0, y, 0, Mathf.Cos(angle));
        }

        Rigidbody rigidbody = GetComponent<Rigidbody>();

        Vector3 target = is_success ? targetSuccess.transform.position : targetFailed.transform.position;
            
        Vector3 vec = is_success ? throwSuccess(target, rigidbody.mass, t, is_left) : throwFailed(target, rigidbody.mass, t);
        // Clearing isKinematic hands the bottle to physics so the force takes effect.
        rigidbody.isKinematic = false;
        rigidbody.AddForce(vec);
    }

    public Vector3 throwSuccess(Vector3 target, float mass, float t, bool is_left)
    {
        float dist = Vector3.Distance(this.transform.position, target);
        // The horizontal part is dist / t, positive for RIGHT (0) and negative for LEFT, e.g. dist
        // 6 and t 2 give 3.
        float x = (int)direction == 0 ? dist / t : -(dist / t);

        // g·t/2 is the upward speed that returns a body to its start height after t, e.g. 9.81 for
        // t 2 under standard gravity; z takes the target's absolute z.
        Vector3 force_first = new Vector3(x, -Physics.gravity.y * t / 2, target.z);

        return force_first * mass * 50;
    }

    public Vector3 throwFailed(Vector3 target, float mass, float t)
    {
        Vector3 dir = target - this.transform.position;
        float height = dir.y;
        dir.y = 0;
        Vector3 distVec = dir / t;
        float offsetHeight = height;
        // Vertical speed that reaches the target height after t: (dy + g·t²/2) / t, e.g. dy -1, t
        // 1 and g 9.81 give 3.905.
        float speedY = (offsetHeight + (-Physics.gravity.y * t * t / 2)) / t;
        distVec.y = speedY;

        return distVec * mass * 50;
    }

    private void MoveAction() {
        // A bottle exactly at z 0 stays put; any other bottle advances by columnSpacing.
        float next = this.gameObject.transform.position.z == 0 ? this.gameObject.transform.position.z : this.gameObject.transform.position.z + columnSpacing;

        this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, next);
    }

    void OnTriggerEnter(Collider other)
    {
        // Once it has hit a panel, later triggers are ignored.
        if (isBreakFlg) return;

        GMIdentifier gm = other.GetComponent<GMIdentifier>();
        if (gm == null) return;

        // A panel hit freezes physics and starts the slide back; a miss hit removes the bottle at
        // once; other names do nothing.
        if(gm.Name == "panel")
        {
            isBreakFlg = true;

            status = UnitStatus.BACK_MOVE;
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }
        else if(gm.Name == "miss")
        {
            Destroy(this.gameObject);
        }
    }
}
