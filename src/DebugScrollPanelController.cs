/*
 * Sets up a looping centered scroll and keeps the centered child drawn above the rest by swapping
 * Canvas sorting whenever the center changes.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanbeno.Component;
using static DEFINE_APP;

public class DebugScrollPanelController : MonoBehaviour
{
    [SerializeField] private CenterOnChildContentScale cent;
    [SerializeField] private CenterOnChild centerOnChild;
    [SerializeField] private CenterOnChildLoop centerOnChildLoop;
    [SerializeField] private RectTransform parent;

    private GameObject currentCenter;

    // #################################################### Method

    private void Start()
    {
        // cent is optional; the loop is always set up with parent's current child count.
        if( cent != null ) cent.Init(centerOnChild);
        centerOnChildLoop.InitLoopInfo(parent.GetChildCount(), CenterChangedAction);

    }


    private void CenterChangedAction(GameObject obj)
    {
        // On the first call only the new center's sortingOrder is set to 1, and its
        // overrideSorting is left as it is.
        if (currentCenter == null)
        {
            obj.GetComponent<Canvas>().sortingOrder = 1;
        }

        else
        {
            // The old center drops to order 0 without override and the new one gets order 1 with
            // override, so only one item is raised; every child needs a Canvas component.
            Canvas moveCanvas = currentCenter.GetComponent<Canvas>();
            moveCanvas.sortingOrder = 0;
            moveCanvas.overrideSorting = false;

            Canvas movedCanvas = obj.GetComponent<Canvas>();
            movedCanvas.sortingOrder = 1;
            movedCanvas.overrideSorting = true;
        }
        currentCenter = obj;
    }
}
