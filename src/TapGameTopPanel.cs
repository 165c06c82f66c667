/*
 * A MonoBehaviour with empty Start and Update methods; it adds no behaviour.
 */
using UnityEngine;

public class TapGameTopPanel : MonoBehaviour
{
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
}
