/*
 * Shows an integer as a row of digit sprites, with one GameObject per column starting from the
 * lowest digit.
 */
using UnityEngine;

/// <summary>
/// 画像で数値を表現するコンポーネント
/// </summary>
public class GMPzTouchImgNumber : MonoBehaviour {
    /// <summary>
    /// 表示するオブジェクトの配列(下の桁から格納)
    /// </summary>
    [SerializeField]
    GameObject[] objNumColumn;

    /// <summary>
    /// 数字ごとのスプライト名
    /// </summary>
    [SerializeField]
    string[] nameTex;
    
    public void SetNumber(int num) {
        ChangeNumber(num);
    }


    void Start() {
    }

    void Update() {
    }


    /// <summary>
    /// 引き数に応じて表示を変える
    /// </summary>
    /// <param name="number">表示する数値</param>
    void ChangeNumber(int number)
    {
        // Digits are shown until the value runs out, and the higher columns left over are hidden.
        // For example, 305 on four columns sets 5, 0 and 3 and hides the fourth, and 0 still shows
        // a single 0.
        bool zeroFlg = true;
        int currentValue = number;

        for (int i = 0; i < objNumColumn.Length; i++)
        {
            if (!zeroFlg)
            {
                objNumColumn[i].SetActive(false);
                continue;
            }

            int num = currentValue % 10;
            objNumColumn[i].SetActive(true);
            objNumColumn[i].GetComponent<SpriteAtlasUV>().spriteName = nameTex[num];
            currentValue /= 10;
            if (currentValue == 0)
            {
                zeroFlg = false;
            }

        }
    }
}
