/*
 * Debug helper that saves a screenshot whenever four fingers are on the screen and at least one of
 * them has just touched down. Create makes one instance that persists across scene loads. Each
 * capture is named after the topmost modal, or after the current page and panel, plus the local
 * time. Files are written to a capture folder under the temp path, which is created when missing.
 */
namespace Syrobex
{
    using UnityEngine;
    using System.IO;

    /// <summary>
    /// Debug用のスクリーンショットを取得するMonoクラス
    /// 4点タッチで撮影を行う
    /// </summary>
    public class DebugCaptureScreenShot : ContentsBehaviour
    {
        /// <summary>
        /// 撮影するかどうか
        /// </summary>
        static bool isAction = false;

        private static DebugCaptureScreenShot _self = null;

        /// <summary>
        /// 初期化処理
        /// </summary>
        public static void Create()
        {
            // Later calls return early while an instance exists, so only one capture object is
            // created.
            if (_self != null)
            {
                return;
            }
            _self = new GameObject("CaptureScreenShot").AddComponent<DebugCaptureScreenShot>();
            DontDestroyOnLoad(_self);
        }

        /// <summary>
        /// リセットをする
        /// </summary>
        public static void Reset()
        {
            if (_self != null)
            {
                DestroyImmediate(_self);
            }
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        private void Update()
        {
            // Requiring Began on one of the four touches triggers once per new touch, not on every
            // frame the fingers stay down.
            if (Input.touchCount.Equals(4))
            {
                 if (Input.GetTouch(0).phase.Equals(TouchPhase.Began) ||
                    Input.GetTouch(1).phase.Equals(TouchPhase.Began) ||
                    Input.GetTouch(2).phase.Equals(TouchPhase.Began) ||
                    Input.GetTouch(3).phase.Equals(TouchPhase.Began))
                {
                    isAction = true;
                }
            }

            if(isAction)
            {
                isAction = false;
                string date = "";
                // Uses the name of the last modal in currentModalCtrl when any modal is open,
                // otherwise the page and panel ids.
                if (!AppMgrs.modal.currentModalCtrl.Count.Equals(0))
                {
                    date = AppMgrs.modal.currentModalCtrl.Last.Value.gameObject.name;
                }
                else
                {
                    date = string.Format("page_{0}_panel_{1}", AppMgrs.page.currentPageId, AppMgrs.page.currentPanelId);
                }
                System.DateTime now = System.DateTime.Now;
                // The time fields are not zero-padded, so a time of 9:07:03 adds _9_7_3 to the
                // name.
                date = date + string.Format("_{0}_{1}_{2}_{3}_{4}_{5}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                string path = Path.Combine(DEFINE_APP.FILE.TEMP_PATH, "capture/");
                if (Directory.Exists(DEFINE_APP.FILE.TEMP_PATH + "capture/") == false)
                {
                    Directory.CreateDirectory(path);
                }
                Application.CaptureScreenshot(path + date);
            }
        }
    }
}
