/*
 * Invoke overload that schedules a delegate's method by its name through MonoBehaviour.Invoke.
 */
using UnityEngine;

public class GMSolitaireMonoBehaviourBase : MonoBehaviour {
	public void Invoke( System.Action task, float time) {
		base.Invoke(task.Method.Name, time);
	}
}
