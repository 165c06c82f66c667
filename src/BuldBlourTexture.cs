/*
 * A MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

/// <summary>
/// ブラ―テクスチャ作成
/// </summary>
public class BuldBlourTexture : UnityEngine.MonoBehaviour
{
    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
}
