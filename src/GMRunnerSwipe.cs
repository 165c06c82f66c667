/*
 * Turns touch releases into left or right swipe events. A GMTouchPanel is polled every frame and
 * reports to this component as its listener. onRelease picks the serialized event by the sign of
 * the release vector's x.
 */
using UnityEngine.Events;
using UnityEngine;

/* 
 * スワイプ機能の処理 
 * 処理内容は、MainPanelから引き受ける
 * */
public class GMRunnerSwipe : MonoBehaviour,GMPointingDevice.GMPointingDeviceListener
{

    /* 横スワイプ処理 */
    [SerializeField]
    private UnityEvent swipeRightCallback;
    [SerializeField]
    private UnityEvent swipeLeftCallback;

    GMPointingDevice ptrDev = new GMTouchPanel();

    void Start()
    {
        ptrDev.SetListener(this);
    }

    void Update()
    {
        ptrDev.UpdateStatus();
    }

    void GMPointingDevice.GMPointingDeviceListener.onTap(int id, float x, float y)
    {
    }

    void GMPointingDevice.GMPointingDeviceListener.onDrag(int id, float x, float y, ref Vector2 vec)
    {
    }

    void GMPointingDevice.GMPointingDeviceListener.onRelease(int id, float x, float y, ref Vector2 vec)
    {
        // Nothing fires unless both events are assigned, and a release whose x is exactly 0 fires
        // neither.
        if (null != swipeLeftCallback && null != swipeRightCallback)
        {
            if (vec.x < 0)
            {
                swipeLeftCallback.Invoke();
            }
            else if (vec.x > 0)
            {
                swipeRightCallback.Invoke();
            }
        }
        Debug.Log("RELEASE");
    }

    void GMPointingDevice.GMPointingDeviceListener.onZoom(bool is_release, float rate)
    {
    }

    void GMPointingDevice.GMPointingDeviceListener.onRotate(bool is_release, float sin_h, float cos_h)
    {
    }

    
}
