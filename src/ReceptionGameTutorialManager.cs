/*
 * Runs the cocktail-game demo play during the tutorial. Init does nothing unless a tutorial is
 * active; otherwise it stores the controller and two callbacks. ShowTutorialAnimation must run
 * next, because its initialize callback fills the pattern that the other methods use. While
 * objects move, Update calls the judge callback every frame and stops the demo once the
 * controller's judge reaches the threshold.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ReceptionGameTutorialManager : MonoBehaviour
{
    public delegate void CallbackInitialze(ref ReceptionGamePattern pattern, ref GameAnimationBaseComponent baseComp);


    [SerializeField] private GameObject objCurtainBg = null;
    [SerializeField] private GameObject objTimerInstruction = null;
    [SerializeField] private GameObject objTutorialTapInstruction = null;

    private ReceptionGameTopPanelController controller;
    private CallbackInitialze callbackInitialize;
    private Action callbackJudgeTap;

    private ReceptionGamePattern tutorialPattern;
    private GameAnimationBaseComponent tutorialAnimationComp;

    public bool isDemoPlayMode = false;

    /// <summary>
    /// True while the tap hint object is active, so callers can tell when the tutorial is waiting
    /// for a tap.
    /// </summary>
    public bool isTutorialTapTiming
    {
        get
        {
            return this.objTutorialTapInstruction.activeSelf;
        }
    }

    public void Init(ReceptionGameTopPanelController controller, CallbackInitialze callbackInitialize, Action callbackJudgeTap)
    {
        if (AppMgrs.tutorial.isTutorial == false)
        {
            return;
        }
        this.isDemoPlayMode = true;

        this.controller = controller;
        this.callbackInitialize = callbackInitialize;
        this.callbackJudgeTap = callbackJudgeTap;

        this.SetCurtianBgActive(false);
    }

    public bool isObjMoving
    {
        get;
        private set;
    }

    private void Update()
    {
        if (this.isObjMoving)
        {
            this.callbackJudgeTap();
            // Any judge whose int value is 2 or more ends the demo run.
            if ((int)this.controller.judge >= 2)
            {
                //レンジを止める
                this.StopTutorialAnimation();
            }
        }
    }

    public void ShowTutorialAnimation()
    {
        this.SetCurtianBgActive(true);
        // Both fields are passed by ref, so the callback can assign the pattern and animation
        // component it creates for the demo.
        this.callbackInitialize(ref this.tutorialPattern, ref this.tutorialAnimationComp);
    }

    public void StartTutorialAnimation()
    {
        this.HideInstruction();
        this.tutorialPattern.RestartAnimation();
        this.isObjMoving = true;
    }

    public void StopTutorialAnimation()
    {
        // Passing true stops the movers as a time-over or pause, so the pattern skips its miss
        // shake. The judge is then set to FAIL, whatever the callback had set.
        this.tutorialPattern.StopAnimation(true);
        this.isObjMoving = false;
        this.ShowTutorialTapInstruction();
        //チュートリアルはMISSにしておく
        this.controller.judge = DEFINE_APP.RECEPTION_GAME.JUDGE.FAIL;
    }

    private void ShowSuccessAnimation()
    {
        this.tutorialPattern.StopAnimation(false, true);
    }

    public void ShowTutorialRangeInstruction()
    {
        this.tutorialPattern.ShowTutorialRangeInstruction();
    }

    public void ShowTutorialTargetInstruction()
    {
        this.tutorialPattern.ShowTutorialTargetInstruction();
    }

    public void ShowTutorialTimerInstruction()
    {
        this.objTimerInstruction.SetActive(true);
    }

    public void ShowTutorialTapInstruction()
    {
        this.tutorialPattern.ShowTapInstruction();
        this.objTutorialTapInstruction.SetActive(true);
    }

    public void HideInstruction()
    {
        this.tutorialPattern.HideTutorialInstruction();
        this.objTimerInstruction.SetActive(false);
        this.objTutorialTapInstruction.SetActive(false);
    }

    public void SetCurtianBgActive(bool isActive)
    {
        this.objCurtainBg.SetActive(isActive);
    }
}
