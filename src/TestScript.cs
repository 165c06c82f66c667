/*
 * A MonoBehaviour whose Start builds a local five-element string array and loops over its indices.
 */
using UnityEngine;

public class TestScript : MonoBehaviour
{
	void Start ()
	{
		string[] strs = {
			"Ringo",
			"Mikan",
			"Nashi",
			"Budo",
			"Orange",
		};
		
		for (int i = 0; i < strs.Length; ++i)
		{
		}
		
	}
}
