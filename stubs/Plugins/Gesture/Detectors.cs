// Stand-in for the touch-gesture library: its detectors, MonoBehaviours on the Gesture object that read
// UnityEngine.Input each Update and raise Gesture's events. DragDetector: a finger that moves
// minDragDistance pixels from where it went down starts a drag (delta: the move so far), then
// reports each move (delta: since last frame) and the end. TapDetector: a finger lifted within
// 0.25 s that never moved a drag's distance is a short tap. SwipeDetector: a finger lifted within
// 0.5 s, at least minDistance from its start, whose moves kept within maxDirectionChange degrees of
// the first, is a swipe along start->end.
using System.Collections.Generic;
using UnityEngine;

public partial class BasicDetector : MonoBehaviour { }

public partial class DualFingerDetector : MonoBehaviour { }

public partial class DragDetector : MonoBehaviour
{
    public int minDragDistance = 15;
    readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();

    void Update()
    {
        Finger.Track(fingers, null, Moved, Ended);
    }

    void Moved(int id, Finger f)
    {
        if (f.dragging) { Gesture.Dragging(new DragInfo(id, f.pos, f.pos - f.last)); return; }
        if (f.maxDistance < Mathf.Max(1, minDragDistance)) return;
        f.dragging = true;
        Gesture.DraggingStart(new DragInfo(id, f.pos, f.pos - f.start));
    }

    void Ended(int id, Finger f)
    {
        if (f.dragging) Gesture.DraggingEnd(new DragInfo(id, f.pos, f.pos - f.last));
    }

    void OnDisable() { fingers.Clear(); }
}

public partial class TapDetector : MonoBehaviour
{
    const float ShortTapTime = 0.25f;
    public float multiTapPosSpacing = 20f;
    public float maxFingerGroupDist = 200f;
    readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();

    void Update()
    {
        Finger.Track(fingers, null, null, Ended);
    }

    void Ended(int id, Finger f)
    {
        var drag = GetComponent<DragDetector>();
        float limit = drag != null ? Mathf.Max(1, drag.minDragDistance) : multiTapPosSpacing;
        if (Time.unscaledTime - f.startTime <= ShortTapTime && f.maxDistance < limit) Gesture.ShortTap(f.pos);
    }

    void OnDisable() { fingers.Clear(); }
}

public partial class SwipeDetector : MonoBehaviour
{
    const float MaxSwipeTime = 0.5f;
    public float minDistance = 15f;
    public float maxDirectionChange = 35f;
    readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();

    void Update()
    {
        Finger.Track(fingers, null, Moved, Ended);
    }

    void Moved(int id, Finger f)
    {
        var step = f.pos - f.last;
        if (f.firstDir == Vector2.zero) f.firstDir = step;
        else if (Vector2.Angle(f.firstDir, step) > maxDirectionChange) f.straight = false;
    }

    void Ended(int id, Finger f)
    {
        var dir = f.pos - f.start;
        if (f.straight && dir.magnitude >= minDistance && Time.unscaledTime - f.startTime <= MaxSwipeTime)
            Gesture.Swipe(new SwipeInfo(dir));
    }

    void OnDisable() { fingers.Clear(); }
}
