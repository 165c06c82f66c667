/*
 * Button handler that sets Time.timeScale back to 1 so game time runs normally again. It loads no
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameRestart : MonoBehaviour
{
    public void ClickedButton()
    {
        Time.timeScale = 1.0f;
    }
}
