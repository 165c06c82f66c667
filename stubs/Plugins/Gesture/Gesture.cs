// Stand-in for the touch-gesture library: the Gesture component with the static events the detectors
// raise (short tap, drag start/drag/end, swipe), Gesture.GetTouch, and the DragInfo and SwipeInfo
// the events carry. The Gesture object carries its detectors (RequireComponent adds them, as the
// library's prefab held them). Pointers are UnityEngine.Input's touches, or the mouse when no touch.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BasicDetector), typeof(DragDetector), typeof(TapDetector))]
[RequireComponent(typeof(SwipeDetector), typeof(DualFingerDetector))]
public partial class Gesture : MonoBehaviour
{
    public delegate void ShortTapHandler(Vector2 pos);
    public delegate void DraggingHandler(DragInfo dragInfo);
    public delegate void SwipeHandler(SwipeInfo swipeInfo);

    public static event ShortTapHandler onShortTapE;
    public static event DraggingHandler onDraggingStartE, onDraggingE, onDraggingEndE;
    public static event SwipeHandler onSwipeE;

    public static Touch GetTouch(int ID)
    {
        foreach (var t in Pointers()) if (t.fingerId == ID) return t;
        return new Touch { fingerId = ID, phase = TouchPhase.Canceled };
    }

    internal static void ShortTap(Vector2 pos) => onShortTapE?.Invoke(pos);
    internal static void DraggingStart(DragInfo d) => onDraggingStartE?.Invoke(d);
    internal static void Dragging(DragInfo d) => onDraggingE?.Invoke(d);
    internal static void DraggingEnd(DragInfo d) => onDraggingEndE?.Invoke(d);
    internal static void Swipe(SwipeInfo s) => onSwipeE?.Invoke(s);

    internal static Touch[] Pointers()
    {
        if (Input.touchCount > 0) return Input.touches;
        bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0);
        if (!down && !up && !Input.GetMouseButton(0)) return new Touch[0];
        return new[] { new Touch { fingerId = 0, position = Input.mousePosition, tapCount = 1, deltaTime = Time.deltaTime,
            phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : TouchPhase.Moved } };
    }
}

public partial class DragInfo
{
    public int index;
    public Vector2 pos, delta;
    public DragInfo(int index, Vector2 pos, Vector2 delta) { this.index = index; this.pos = pos; this.delta = delta; }
}

public partial class SwipeInfo
{
    public Vector2 direction;
    public SwipeInfo(Vector2 direction) { this.direction = direction; }
}

// One finger's course from touch-down, kept by each detector: where and when it went down, where it
// was last frame, and how far it strayed.
internal sealed partial class Finger
{
    public Vector2 start, last, pos;
    public float startTime, maxDistance;
    public bool dragging, straight = true;
    public Vector2 firstDir;

    // Reads this frame's pointers into the table and calls back began/moved/ended per finger.
    public static void Track(Dictionary<int, Finger> table, System.Action<int, Finger> began,
        System.Action<int, Finger> moved, System.Action<int, Finger> ended)
    {
        var seen = new HashSet<int>();
        foreach (var t in Gesture.Pointers())
        {
            seen.Add(t.fingerId);
            table.TryGetValue(t.fingerId, out var f);
            if (f == null || t.phase == TouchPhase.Began)
            {
                f = new Finger { start = t.position, last = t.position, pos = t.position, startTime = Time.unscaledTime };
                table[t.fingerId] = f;
                began?.Invoke(t.fingerId, f);
                if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) continue;
            }
            f.last = f.pos; f.pos = t.position;
            f.maxDistance = Mathf.Max(f.maxDistance, (f.pos - f.start).magnitude);
            if (f.pos != f.last) moved?.Invoke(t.fingerId, f);
            if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { table.Remove(t.fingerId); ended?.Invoke(t.fingerId, f); }
        }
        foreach (var id in new List<int>(table.Keys))
            if (!seen.Contains(id)) { var f = table[id]; table.Remove(id); ended?.Invoke(id, f); }
    }
}
