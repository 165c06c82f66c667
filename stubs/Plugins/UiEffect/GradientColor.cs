// Stand-in for the UiEffect asset's GradientColor component (a vertical two-colour gradient over a
// UI graphic): nothing is drawn here, so it holds its top and bottom colours.
using UnityEngine;

namespace UiEffect
{
    public partial class GradientColor : MonoBehaviour
    {
        public Color colorTop = Color.white;
        public Color colorBottom = Color.black;
    }
}
