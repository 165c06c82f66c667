/*
 * Declares a panel controller that adds nothing to PanelController.
 */
using UnityEngine;

public class CharaFavoriteListPanelController : PanelController {

}
