/*
 * Holds an inspector-serialized integer id and name on a game object, exposed through read-write
 * properties.
 */
using UnityEngine;

public class GMIdentifier : MonoBehaviour {
    [SerializeField]
    private int id;
    [SerializeField]
    private string name = string.Empty;

    public int ID {
        set { id = value; }
        get { return id; }
    }

    public string Name {
        set { name = value; }
        get { return name; }
    }
}
