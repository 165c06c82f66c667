/*
 * Empty MonoBehaviour component whose Start and Update hooks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardEditConfirmModalController : MonoBehaviour {
    #region //MVCコントローラスタンダード

    void Start() {
		
    }

    void Update() {
        
    }

    #endregion
}
