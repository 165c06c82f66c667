using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Applies the public alpha field every frame so that an animation driving the field changes the
/// Graphic. The RGB channels are kept as they are.
/// </summary>
public class AnimatedAlphaUGUI : MonoBehaviour
{

    private Graphic graphic = null;

    public float alpha = 1f;

    // Use this for initialization
    void Start()
    {

        if (graphic == null)
        {
            graphic = GetComponent<Graphic>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Does nothing when the object has no Graphic.
        if (graphic == null)
        {
            return;
        }
        graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, alpha);
    }
}
