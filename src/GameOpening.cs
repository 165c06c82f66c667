/*
 * Shows the difficulty text. Once the accumulated frame time passes two seconds, it calls the
 * finish callback and destroys itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameOpening : PrefabBehaviour
{
    [SerializeField] private Text txtDifficulty;

    private Action finishCallBack;

	private float openingTimer;

    public void Init(string strDifficulty, Action finishCallBack)
    {
        txtDifficulty.text = strDifficulty;
        this.finishCallBack = finishCallBack;
    }

    private void Update()
    {
        openingTimer += Time.deltaTime;
        // Until Init supplies a callback, the timer keeps counting but nothing fires.
        if (openingTimer > 2f && finishCallBack != null)
        {
            finishCallBack();
            Destroy(gameObject);
        }
    }
}
