using UnityEngine;

/// <summary>
/// Tutorial overlay; Close destroys the window object.
/// </summary>
public class GMSolitaireTutorialWindow : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Close()
    {
        Destroy(this.gameObject);
    }
}
