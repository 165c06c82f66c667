/*
 * Concrete PanelController that adds nothing; its constructor only calls the base.
 */
using UnityEngine;
using UnityEngine.UI;


public class CommonPanelController : PanelController
{
    public CommonPanelController() : base()
    {
    }
}
