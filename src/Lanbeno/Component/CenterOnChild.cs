/*
 * Snaps a UniScrollRect so that one child of its content sits on a chosen centre point, and
 * reports which child that is. Init pads the content's LayoutGroup and builds helper
 * RectTransforms. Each LateUpdate then runs SetEdgeObject and Recenter, which track drag state and
 * pick the nearest child. When a drag ends, they spring the content to that child or to a
 * neighbour through SpringComponent. Arrow buttons and CenterOn move by index, and listeners hear
 * of changes through centerChangedAction and centerChangeScale.
 */
namespace Lanbeno.Component {
 using System;
 using UnityEngine;
 using UnityEngine.UI;
  public class CenterOnChild : ContentsBehaviour {
    [SerializeField]
    private bool isAutoReCenter = true;
    [SerializeField]
    protected UniScrollRect scrollRect;
    protected RectTransform content;
    private GameObject _centerObj;
    public GameObject centerObj {
        get { return _centerObj; }
    }
    private GameObject leftEndObj;
    private GameObject rightEndObj;
    private GameObject topEndObj;
    private GameObject bottomEndObj;
    [SerializeField]
    private ButtonComponent leftButton;
    [SerializeField]
    private ButtonComponent rightButton;
    [SerializeField]
    private ButtonComponent topButton;
    [SerializeField]
    private ButtonComponent bottomButton;
    /// <summary>
    /// Shares its backing field with centerObj and is set only in CenterChanged.
    /// </summary>
    public GameObject centeredObject {
        get {
            return _centerObj;
        }
        private set
        {
            _centerObj = value;
        }
    }
    protected int centerIdx { get; set; }
    public virtual int currentIdx {
        get {
            return this.centerIdx;
        }
    }
    /// <summary>
    /// Passed to SpringComponent as its lerp rate per second, so higher values snap faster.
    /// </summary>
    public float springStrength = 8f;
    /// <summary>
    /// Compared with the squared per-frame content movement, so 5 means movement of more than about
    /// 2.24 units counts as isMoving.
    /// </summary>
    public float springStartMoveThread = 5f;
    private RectTransform centerPosition;
    /// <summary>
    /// Squared movement since the last nearest-child search that triggers a new search; 0.5 is
    /// about 0.71 units.
    /// </summary>
    public float checkCenterMoveThread = 0.5f;
    /// <summary>
    /// Distance past which a released drag moves to the neighbouring child instead of back to the
    /// current one; see GetNextObject.
    /// </summary>
    [Header("正の値")]
    public float nextPageThreshold = 100f;
    private RectTransform culcPosition; // CenterOln内の座標計算用インスタンス
    private RectTransform culcPosition2; // CenterOln内の座標計算用インスタンス
    [Header("中央位置([0.5, 0.5]で中央")]
    [SerializeField]
    private Vector2 centerAnchor = new Vector2(0.5f, 0.5f);
    [SerializeField]
    private bool isExpandScrollArea = true;
    protected bool isInited;
    protected SpringComponent spring;
    private bool isDraggingPrep;
    public bool isLeftEnd {
        get {
            return leftEndObj == _centerObj;
        }
    }
    public bool isRightEnd {
        get {
            return rightEndObj == _centerObj;
        }
    }
    public bool isTopEnd {
        get {
            return topEndObj == _centerObj;
        }
    }
    public bool isBottomEnd {
        get {
            return bottomEndObj == _centerObj;
        }
    }
    public bool isDragging { get; private set; }
    public bool isMoving { get; private set; }
    protected Vector2 prePosition = Vector2.zero;
    protected Vector2 prePositionForCheckCenter = Vector2.zero;
    /// <summary>
    /// Index to centre without a spring on the first LateUpdate after Init; -1 means none is
    /// pending.
    /// </summary>
    protected int initIndex = -1;
    public Action<GameObject> centerChangedAction;
    /// <summary>
    /// Called for each active child on every nearest-child search, with that child's offset from
    /// the centre point.
    /// </summary>
    public Action<Vector2, RectTransform> centerChangeScale;
    /// <summary>
    /// 初期化
    /// </summary>
    public virtual void Init(int index = 0) {
      // Runs only once until Reset clears isInited. With no UniScrollRect in the parents, the
      // component disables itself and stays uninitialised.
      if (isInited) { return; }
      isInited = true;
      if (scrollRect == null) {
        scrollRect = gameObject.GetComponentInParent<UniScrollRect>();
        if (scrollRect == null) {
          AppDebug.LogError("UniScrollRectをアタッチしてください。", "Develop");
          this.enabled = false;
          return;
        }
      }
      var size = (scrollRect.transform as RectTransform).sizeDelta;
      content = scrollRect.content;
      var layoutGroup = content.GetComponent<LayoutGroup>();
      // paddingのセット
      if (isExpandScrollArea) {
        // Pads the layout by the view size on each side of the centre point so the first and last
        // children can reach it; an 800x600 view with anchor (0.5, 0.5) gets 400 left and right
        // and 300 top and bottom.
        if (layoutGroup != null) {
          var bottom_tmp = size.y * centerAnchor.y;
          var right_tmp = size.x * (1f - centerAnchor.x);
          var top_tmp = size.y * (1f - centerAnchor.y);
          var left_tmp = size.x * centerAnchor.x;
          layoutGroup.padding.left = (int)left_tmp;
          layoutGroup.padding.right = (int)right_tmp;
          layoutGroup.padding.top = (int)top_tmp;
          layoutGroup.padding.bottom = (int)bottom_tmp;
        }
      }
      // Marker under content's parent whose anchoredPosition is the centre that every child is
      // measured against.
      centerPosition = UtilComponent.MakeRectTransform("centerPos", content.parent);
      // Offset of the centre point from the middle of the view. Anchor (0.25, 0.5) on an 800-wide
      // view gives x = -200.
      var x = (centerAnchor.x - 0.5f) * size.x;
      var y = (centerAnchor.y - 0.5f) * size.y;
      centerPosition.anchoredPosition = new Vector2(x, y);
      centerPosition.anchorMax = content.anchorMax;
      centerPosition.anchorMin = content.anchorMin;
      if (culcPosition == null) {
        culcPosition = UtilComponent.MakeRectTransform("cultPosition", scrollRect.transform);
      }
      if (culcPosition2 == null) {
        culcPosition2 = UtilComponent.MakeRectTransform("cultPosition2", scrollRect.transform);
      }
      // Left and top step to the previous index, right and bottom to the next; unassigned buttons
      // are skipped.
      if (leftButton != null) {
        leftButton.BtnInit(MoveBack, ButtonComponent.Trigger.OnClick);
      }
      if (rightButton != null) {
        rightButton.BtnInit(MoveNext, ButtonComponent.Trigger.OnClick);
      }
      if (topButton != null) {
        topButton.BtnInit(MoveBack, ButtonComponent.Trigger.OnClick);
      }
      if (bottomButton != null) {
        bottomButton.BtnInit(MoveNext, ButtonComponent.Trigger.OnClick);
      }
      // Centring itself waits for LateUpdate, which consumes initIndex.
      initIndex = index;
    }

    private System.Collections.IEnumerator InitCenterOn(int index) {
      yield return null;
      CenterOn(index, false);
    }
    /// <summary>
    /// Recenter
    /// </summary>
    public void Recenter() {
      // isDraggingPrep and isDragging still hold the previous call's values here. After a call
      // that handled a drag release, the next call only clears the flag and returns, so each
      // release is handled once.
      if (isDraggingPrep && !isDragging) {
        isDraggingPrep = false;
        return;
      }
      // Saves the previous drag state before CheckSpring reads the new one, so isDraggingPrep &&
      // !isDragging below means the drag ended this frame.
      isDraggingPrep = isDragging;
      CheckSpring();
      var posSub = content.anchoredPosition - prePositionForCheckCenter;
      // Skips the child search while the content has barely moved since the last search.
      var isUpdate = posSub.sqrMagnitude > checkCenterMoveThread;
      int center = this.centerIdx;
      RectTransform closest = null;
      // During a drag the current child is kept, so centre changes are reported only once the drag
      // is released.
      if (centeredObject != null && isDragging) {
        closest = centeredObject.transform as RectTransform;
      } else if (isUpdate || centeredObject == null) {
        closest = GetCenterObject(ref center);
        prePositionForCheckCenter = content.anchoredPosition;
      } else if (centeredObject != null) {
        closest = centeredObject.transform as RectTransform;
      }

      // closest not found
      if (closest == null) {
        return;
      }

      // The drag ended on the same child: GetNextObject may pick a neighbour if the content was
      // pulled far enough, and the content springs to it.
      if (isDragging == false && isDraggingPrep) {
        if (centeredObject == closest.gameObject) {
          closest = GetNextObject(closest, ref center);
          CenterOn(closest.transform);
          return;
        }
      }

      // Reports the new centre and hides each arrow button whose end child is now centred.
      if (centeredObject == null || centeredObject != closest.gameObject) {
        CenterChanged(center, closest);
        UtilComponent.SetActive(leftButton, isLeftEnd == false);
        UtilComponent.SetActive(rightButton, isRightEnd == false);
        UtilComponent.SetActive(topButton, isTopEnd == false);
        UtilComponent.SetActive(bottomButton, isBottomEnd == false);
      }
      // The drag ended on a different child, so spring to the new centre.
      if (isDragging == false && isDraggingPrep) {
        CenterOn(centeredObject.transform);
      }
    }

    /// <summary>
    /// Updates isMoving and isDragging from content movement and the scroll rect, and stops a
    /// running spring while the user drags so only the drag moves the content.
    /// </summary>
    private void CheckSpring() {
      Init(0);
      var posSub = content.anchoredPosition - prePosition;
      isMoving = posSub.sqrMagnitude > springStartMoveThread;
      prePosition = content.anchoredPosition;
      isDragging = scrollRect.isDrag;
      if (isDragging && spring != null && spring.enabled) {
        spring.enabled = false;
      }
    }

    protected virtual void CenterChanged(int index, RectTransform closest) {
      centeredObject = closest.gameObject;
      centerIdx = index;
      if (centerChangedAction != null) {
        centerChangedAction(closest.gameObject);
      }
    }

    /// <summary>
    /// Finds the children at the extreme local x and y positions for the end checks. This is
    /// skipped once all four are known unless isForce is set; inactive children count too.
    /// </summary>
    protected void SetEdgeObject(bool isForce = false) {
      if (leftEndObj != null && rightEndObj != null && topEndObj != null && bottomEndObj != null && isForce == false) {
        return;
      }
      if (scrollRect == null || scrollRect.content == null) {
        return;
      }
      var left = Single.MaxValue;
      var right = Single.MinValue;
      var top = Single.MinValue;
      var bottom = Single.MaxValue;
      for (var i = 0; i < scrollRect.content.childCount; i++) {
        var tr = scrollRect.content.GetChild(i);
        var localX = tr.localPosition.x;
        var localY = tr.localPosition.y;
        if (localX < left) {
          left = localX;
          leftEndObj = tr.gameObject;
        }
        if (localX > right) {
          right = localX;
          rightEndObj = tr.gameObject;
        }
        if (localY > top) {
          top = localY;
          topEndObj = tr.gameObject;
        }
        if (localY < bottom) {
          bottom = localY;
          bottomEndObj = tr.gameObject;
        }
      }
    }

    /// <summary>
    /// Returns the active child whose centre is nearest centerPosition and sets center to its
    /// sibling index. It returns null, leaving center unchanged, when no child is active. Only the
    /// first child goes through GetBasePosition; the others are placed by their anchoredPosition
    /// offset from it. On equal distances the lower index wins.
    /// </summary>
    private RectTransform GetCenterObject(ref int center) {
      var trans = (Transform)content;
      if (trans.childCount == 0) {
        return null;
      }
      var trans1 = trans.GetChild(0) as RectTransform;
      var basePos = GetBasePosition(trans1);
      var localPos = trans1.anchoredPosition;
      var minDistance = Single.MaxValue;
      RectTransform res = null;
      for (var i = 0; i < trans.childCount; i++) {
        var tr = trans.GetChild(i) as RectTransform;
        if (!tr.gameObject.activeInHierarchy) {
          continue;
        }
        var trPos = tr.anchoredPosition;
        var diff = centerPosition.anchoredPosition - (basePos + (trPos - localPos));
        var d = (diff.x * diff.x) + (diff.y * diff.y);
        if (d < minDistance) {
          center = i;
          res = tr;
          minDistance = d;
        }
        if (centerChangeScale != null) {
          centerChangeScale(diff, tr);
        }
      }
      return res;
    }
    /// <summary>
    /// Uses the content movement still needed along the scroll axis: with nextPageThreshold 100,
    /// 130 goes to the next index, -130 to the previous one and 40 stays put. Vertical flips y, and
    /// with neither axis the magnitude can only move forward. The result is clamped to the child
    /// range.
    /// </summary>
    private RectTransform GetNextObject(RectTransform closest, ref int center) {
      var contentToCenterPos = GetCenterPos(closest) - content.anchoredPosition;
      var diff = 0f;
      if (scrollRect.horizontal) {
        diff = contentToCenterPos.x;
      } else if (scrollRect.vertical) {
        diff = (-contentToCenterPos.y);
      } else {
        diff = contentToCenterPos.magnitude;
      }
      if (diff > nextPageThreshold) {
        center = center + 1;
      } else if (diff < -nextPageThreshold) {
        center = center - 1;
      }
      center = Mathf.Clamp(center, 0, content.childCount - 1);
      closest = content.GetChild(center) as RectTransform;
      return closest;
    }
    /// <summary>
    /// 座標計算
    /// </summary>
    /// <param name="targetTran">Target tran.</param>
    public Vector2 GetBasePosition(RectTransform targetTran) {
      // Parks culcPosition at the centre of targetTran, moves it under content.parent keeping its
      // world position, and gives it content's anchors before reading its anchoredPosition.
      culcPosition.SetParent(targetTran);
      culcPosition.anchorMax = center;
      culcPosition.anchorMin = center;
      culcPosition.anchoredPosition = Vector2.zero;
      culcPosition.SetParent(content.parent);
      culcPosition.anchorMax = content.anchorMax;
      culcPosition.anchorMin = content.anchorMin;
      return culcPosition.anchoredPosition;
    }
    private void OnValueChanged(Vector2 value) {
    }
    public override void Start() {
      Init(0);
    }
    private void LateUpdate() {
      // With auto recentring off, only drag and movement tracking runs.
      if (isAutoReCenter == false) {
        CheckSpring();
        return;
      }
      if (!isInited) {
        return;
      }
      // A pending initIndex is centred instantly and ends that frame's work.
      if (initIndex >= 0) {
        CenterOn(initIndex, false);
        initIndex = -1;
        return;
      }
      SetEdgeObject();
      Recenter();
    }

    public void CenterOn(Transform target, bool isSpring = true) {
      Init(0);
      // Climbs to the ancestor that is a direct child of content, so target must lie under
      // content.
      while (target.parent != content) {
        target = target.parent;
      }
      var posDiff = GetCenterPos(target);
      if (isSpring) {
        spring = SpringComponent.Begin(content.gameObject, posDiff, springStrength);
      } else {
        content.anchoredPosition = posDiff;
      }
    }

    public void CenterOn(int index, bool isSpring = true)
    {
      // Out-of-range indices are ignored, so MoveBack at index 0 or MoveNext on the last child
      // does nothing.
      if (0 <= index && index < content.childCount)
      {
        CenterOn (content.GetChild (index), isSpring);
      }
    }

    public void MoveBack() {
      var idx = this.centerIdx - 1;
      CenterOn(idx);
    }

    public void MoveNext() {
      var idx = this.centerIdx + 1;
      CenterOn(idx);
    }
    /// <summary>
    /// Returns the content anchoredPosition that puts target's centre on centerPosition: with the
    /// centre at x 0, the target centre at x 250 and content at x -100, it returns -350.
    /// </summary>
    protected Vector2 GetCenterPos(Transform target) {
      culcPosition2.SetParent(target);
      culcPosition2.anchorMax = center;
      culcPosition2.anchorMin = center;
      culcPosition2.anchoredPosition = Vector2.zero;
      culcPosition2.SetParent(content.parent, true);
      culcPosition2.anchorMax = content.anchorMax;
      culcPosition2.anchorMin = content.anchorMin;
      var pos = (centerPosition.anchoredPosition - culcPosition2.anchoredPosition) + content.anchoredPosition;
      return pos;
    }
    /// <summary>
    /// Clears isInited so Init runs again, and the next LateUpdate centres on the given index.
    /// </summary>
    public void Reset(int index = 0) {
      isInited = false;
      Init(index);
    }
    /// <summary>
    /// Anchor that places the scratch transforms at a child's centre; it is separate from
    /// centerAnchor.
    /// </summary>
    private Vector2 center = new Vector2(0.5f, 0.5f);
    public void DefaultIndex(int idx) {
      CenterOn(idx);
    }
  }
}
