using UnityEngine;

/// <summary>
/// トップパネルに表示する一時的な設定を定義する
/// </summary>
public class TemplateTopPanelDisplayOption : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
