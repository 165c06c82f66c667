/*
 * While the image is enabled, raises the _PowerAddive shader value by 0.01 each frame. Once it
 * passes 1 it wraps back to 0.5, so it cycles between 0.5 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerAddiveShaderComponent : MonoBehaviour
{
    [SerializeField] private Image image;

    private Material material;
    private float shaderValue;

    private void Start()
    {
        material = image.material;
    }

    private void Update()
    {
        if (!(material == null) && image.enabled)
        {
            // The step is per frame, not per second, so the pulse speed depends on the frame rate.
            shaderValue += 0.01f;
            if (shaderValue > 1f)
            {
                shaderValue = 0.5f;
            }
            material.SetFloat("_PowerAddive", shaderValue);
        }
    }
}
