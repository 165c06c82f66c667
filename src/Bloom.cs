/*
 * Copies the serialized emit value into the bloom material's _AddColor float on every frame.
 */
using UnityEngine;

public class Bloom : MonoBehaviour
{
    [SerializeField]
    private float emit;
    [SerializeField]
    private Material bloomMat;

    private void Update()
    {
        bloomMat.SetFloat("_AddColor", emit);
    }
}
