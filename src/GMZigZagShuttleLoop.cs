using UnityEngine;

/// <summary>
/// Loop section of the course; the tests below compare the runner's position against the gate,
/// entry and exit using the loop's forward direction.
/// </summary>
public class GMZigZagShuttleLoop : MonoBehaviour {

    [SerializeField] private GameObject objGate;
    [SerializeField] private GameObject objCenter;
    [SerializeField] private GameObject objEnter;
    [SerializeField] private GameObject objExit;
    [SerializeField] private GameObject objEnterCube;
    [SerializeField] private GameObject objExitCube;
    [SerializeField] private float loopR = 3.0f; // 3.0
    [SerializeField] private float h_R = 2.7f; // 2.7
    [SerializeField] private float roadWidth = 1.5f; // 1.5

    private Vector3 vecEnter = Vector3.zero;
    private Vector3 vecExit = Vector3.zero;

	public GameObject GetEnterCube() { return objEnterCube; }
	public GameObject GetExitCube() { return objExitCube; }

	/// <summary>
	/// The circumference of a circle of radius loopR; with 3.0 that is about 18.85.
	/// </summary>
	public float GetTotalLoopLength() { return loopR * 2.0f * Mathf.PI; }

	public bool IsEnter( Vector3 pos ) {
		Vector3 v = pos - objGate.transform.position;
		float dt = Vector3.Dot ( vecEnter, v );
		// The runner counts as entered once it reaches or passes the gate plane along the forward
		// axis.
		return dt >= 0.0f;
	}
	public float EnterDistance( Vector3 pos ) {
		Vector3 v = pos - objEnter.transform.position;
		// Signed distance past the entry point along the forward axis; it is negative before the
		// entry.
		float dt = Vector3.Dot ( v, vecEnter );
		return dt;
	}
	public bool IsExit( Vector3 pos ) {
		Vector3 v = pos - objExit.transform.position;
		return Vector3.Dot ( v, vecExit ) > 0.0f;
	}
	/// <summary>
	/// World height divided by the loop's diameter, so about 0 at the bottom and 1 at the top when
	/// the loop sits at y = 0.
	/// </summary>
	public float GetFallRate( Vector3 pos ) {
		return pos.y / ( loopR * 2.0f );
	}
	public Vector3 GetExitPosition() {
		return objExit.transform.position;
	}
	/// <summary>
	/// The runner's place after running dist along the loop from its bottom: a circle of radius
	/// h_R about objCenter in the forward/up plane, drifting sideways by one road width per turn
	/// so the exit lies beside the entry. angle is the turn in radians (0 at the bottom, pi at
	/// the top); rot is that pitch about the runner's own right axis, applied after its entry heading.
	/// </summary>
	public void GetPositionOnLoop( float dist, out Vector3 pos, out Quaternion rot, out float angle ) {
		angle = dist / h_R;
		Vector3 fwd = vecEnter.normalized;
		Vector3 side = Vector3.Cross( Vector3.up, fwd );
		pos = objCenter.transform.position
			+ ( fwd * Mathf.Sin( angle ) - Vector3.up * Mathf.Cos( angle ) ) * h_R
			+ side * ( roadWidth * angle / ( 2.0f * Mathf.PI ) );
		rot = Quaternion.AngleAxis( -angle * Mathf.Rad2Deg, Vector3.right );
	}

    // Use this for initialization
    void Awake () { }
    void Start () {
		// A w of 0 from the Vector4 cast leaves translation out, so this is the world-space
		// forward axis, scaled by the transform. The exit is taken to face the same way.
		vecEnter = transform.localToWorldMatrix * (Vector4)new Vector3 ( 0, 0, 1 );
		vecExit = vecEnter;
	}

    // Update is called once per frame
    void Update () { }
}
