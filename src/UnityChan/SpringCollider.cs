using UnityEngine;

namespace UnityChan
{
	public class SpringCollider : MonoBehaviour {

		public float radius = 0.5f;
		
		// Draw the collider in the Scene view.
		private void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.green;
			// Drawn only while the object is selected, centred on this transform.
			Gizmos.DrawWireSphere(transform.position, radius);
		}
	}
}
