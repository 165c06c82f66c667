// Stand-in for ToJ's Alpha Mask (ToJ.Mask): nothing is drawn here. SetMaterial gives every UI
// graphic under the given transform this mask's material, as the asset does to clip them.
using UnityEngine;
using UnityEngine.UI;

namespace ToJ
{
    public partial class Mask : MonoBehaviour
    {
        Material maskMaterial;

        public void SetMaterial(Transform root)
        {
            if (root == null) return;
            if (maskMaterial == null) maskMaterial = new Material { name = "ToJ Alpha Mask (" + name + ")" };
            foreach (Graphic g in root.GetComponentsInChildren<Graphic>(true)) g.material = maskMaterial;
        }
    }
}
