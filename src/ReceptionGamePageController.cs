using UnityEngine;
using UnityEngine.UI;

//リセプションのミニゲームのページコントローラ
public class ReceptionGamePageController : PageController
{
}
