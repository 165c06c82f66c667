// Stand-in for Puppet2D's IK handle (Puppet2D_IKHandle): no skeleton is solved here; it holds the
// Flip setting the avatar code reads and restores.
using UnityEngine;

public partial class Puppet2D_IKHandle : MonoBehaviour
{
    public bool Flip;
}
