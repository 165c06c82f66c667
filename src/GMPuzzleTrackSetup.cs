using UnityEngine;

public class GMPuzzleTrackSetup : MonoBehaviour
{
	[SerializeField]
	private GameObject[] objCtrlPoints;

	/// <summary>
	/// Control points are read in array order from the child objects' local positions, so the
	/// Inspector order defines the curve.
	/// </summary>
	public void SetupTrack(GMPuzzleCatmullRomTrack track)
	{
		Vector3[] pos = new Vector3[objCtrlPoints.Length];
		for(int i = 0; i < pos.Length; i++)
		{
			pos[i] = objCtrlPoints[i].transform.localPosition;
		}

		track.SetCtrlPoint(pos);
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
