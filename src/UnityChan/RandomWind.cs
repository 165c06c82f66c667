using UnityEngine;

namespace UnityChan
{
	// Simple script that updates the spring force over time to simulate a random wind gust.
	public class RandomWind : MonoBehaviour {

		SpringBone[] springBones;
		public bool isWindActive = true;
		
		private void Start()
		{
			// Requires a SpringManager on the same object, because Start throws otherwise.
			springBones = GetComponent<SpringManager>().springBones;
		}
		
		private void Update()
		{
			// Force calculation with Vector3
			Vector3 randomForce = Vector3.zero;
			if (isWindActive)
			{
				// Perlin noise is roughly 0..1, so the sideways push drifts smoothly within about
				// 0..0.005.
				randomForce = new Vector3 (Mathf.PerlinNoise (Time.time, 0.0f) * 0.005f, 0.0f, 0.0f);
			}
			// Overwrite the force member of the spring bones.
			for(int i = 0; i < springBones.Length; i++)
				springBones[i].springForce = randomForce;
		}
		
		private void OnGUI()
		{
			Rect r = new Rect(10,Screen.height-40,400,30);
			isWindActive = GUI.Toggle(r,isWindActive, "Random Wind");
		}
	}
}
