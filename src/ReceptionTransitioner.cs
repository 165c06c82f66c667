/*
 * Walks one reception through its screens: customer selection, support selection, deck selection
 * and finally loading the reception mini game. Choices accumulate in a ReceptionContext kept on
 * the RoomContext: the selected customer, then the support, then the deck index and stamina rate,
 * and the game page receives the filled context. Special customers are checked against their leave
 * time before the selection modal and before giving up; once that time has passed, a message modal
 * replaces the flow and control returns to the room. The customer-select modal options are kept so
 * SelectedSupport can hide whichever one is open.
 */
using System.Collections.Generic;

public class ReceptionTransitioner
{
	private DEFINE_APP.RECEPTION.CUSTOMER customerType;

    /// <summary>
    /// 接客に関するUI以外のデータ
    /// SceneContextを介して、後述の各パネルに渡す
    /// </summary>
    private ReceptionContext receptionContext;

    /// <summary>
    /// roomのpanelもしくはmodalのcontroller
    /// entry, roomにinjectされているもの。
    /// </summary>
    private RoomContext roomContext;
    
    /// <summary>
    /// ModalなのでHideModalメソッドを叩きたい
    /// </summary>
    private ReceptionCommonCustomerSelectModalDisplayOption commonCustomerSelectModalDisplayOption;
    
    /// <summary>
    /// ModalなのでHideModalメソッドを叩きたい
    /// </summary>
    private ReceptionSpecialCustomerModalDisplayOption specialCustomerModalDisplayOption;

    /// <summary>
    /// ModalなのでHideModalメソッドを叩きたい
    /// </summary>
    private ReceptionEventCustomerSelectModalDisplayOption eventCustomerSelectModalDisplayOption;

    // カスタムキャラ/コモンキャラ切り替え時に
    // core内部からこのクラスをコールしているので、引数をconstructorで受けるようにして、core内に引数情報を持たせないようにしてます
    public ReceptionTransitioner(DEFINE_APP.RECEPTION.CUSTOMER customerType, RoomContext roomContext)
    {
        // RoomContextに初めて触れるので、必要であればここで初期化する
        this.customerType = customerType;
        this.roomContext = roomContext;
        // The context is created once per RoomContext and reused, so values from an earlier
        // reception stay until this flow overwrites them.
        if(this.roomContext.receptionContext == null)
        {
            this.roomContext.receptionContext = new ReceptionContext();
        }
        this.receptionContext = this.roomContext.receptionContext;
    }
	
    // 顧客選択をcustomerTypeで分岐する処理。型情報はConstructorで渡して、state化しました
    public void Transition()
    {
        this.Transition(null);
    }

    public void Transition(System.Action onReady)
    {
        // Any other customer type does nothing, and onReady is not called.
        if (customerType.Equals(DEFINE_APP.RECEPTION.CUSTOMER.COMMON))
        {
            this.TransitionCommonCustomerSelectModal(onReady);
        }
        else if (customerType.Equals(DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL))
        {
            // 退店タイム経過時はロード画面挟まずエラーモーダル表示
            if (AppDateTime.IsPast(Cache.user.room.reception.customer.leaveTime))
            {
                // A passed leave time shows the message without the modal, and onReady is not
                // called on this branch.
                this.LeaveTimePast();
            }
            // 退店タイマー経過前なら通常の処理
            else
            {
                // For special customers onReady runs right after ShowModal here, while common and
                // event modals receive it through their option.
                this.ShowSpecialCustomerSelectModal(onReady);
            }
        }
        else if (customerType.Equals(DEFINE_APP.RECEPTION.CUSTOMER.EVENT))
        {
            this.TransitionEventCustomerSelectModal(onReady);
        }
    }

    // 退店タイムマネージャーネタバレ再発防止のための処置
    private void LeaveTimePast()
    {
        // Besides Transition and Giveup, the special modal and the deck select panel also receive
        // this as their leave-time handler.
        AppMgrs.modal.ShowOneBtnModal("メッセージ", string.Format("{0}は退店してしまいました。", Cache.user.room.reception.customer.mstCustomer.name),
            () =>
            {
                // 退店タイムアップの場合はSpecialCustomerButtonComponentが更新している。
                // AppDataからデータを引っ張っているので、接客リザルト直後はfalseを返してくれない。挙動上ボタン消すだけだったりで、EntryDataを更新してないだけでも浅いネタバレになるのでここでもremove
                Cache.user.room.LeaveSpecialCustomer();
                // 退店した客のモーダルはルーム復帰時に開かない
                this.roomContext.isKeepSpecialCustomerModal = false;
                this.BackToRoomTop();
            },
            ModalDisplayOption.MODAL_TYPE.NORMAL
        );
    }

    private void BackToRoomTop(AppData reception)
    {
        // Stores the reception data from the give-up response before the side menu gauge is
        // rebuilt from the cache.
        Cache.user.room.SetReceptionData(reception);
        BackToRoomTop();
    }
    private void BackToRoomTop()
    {
        this.roomContext.sideMenu.InitSpecialCustomerGauge();
        // Leaves the current panel only when it is not already the room, so calling this from the
        // room just refreshes the gauge.
        if (AppMgrs.page.currentPanelId.Equals(DEFINE_APP.PANEL_ID.ROOM) == false)
        {
            AppMgrs.scene.BackPanel(DEFINE_APP.PANEL_ID.ROOM);
        }
    }

    /// <summary>
    /// 通常顧客選択Panelに遷移
    /// </summary>
    private void TransitionCommonCustomerSelectPanel()
    {
        AppMgrs.scene.Next(new ReceptionCommonCustomerSelectPanelDisplayOption(this.SelectedCommonCustomer));
    }

    private void TransitionCommonCustomerSelectModal(System.Action onReadyModal)
    {
        this.commonCustomerSelectModalDisplayOption = new ReceptionCommonCustomerSelectModalDisplayOption(this.receptionContext, onReadyModal, this.SelectedCommonCustomer);
        AppMgrs.scene.ShowModal(this.commonCustomerSelectModalDisplayOption);
    }

    /// <summary>
    /// 通常顧客がタップされた時の処理
    /// 通常顧客選択Panelから呼び出し用のメソッド
    /// </summary>
	private void SelectedCommonCustomer(ReceptionCustomerData customer)
    {
        this.receptionContext.selectedCustomer = customer;
        this.TransitionSupportSelectPanel();
    }

    /// <summary>
    /// 特別顧客選択Modalに遷移
    /// </summary>
    private void ShowSpecialCustomerSelectModal(System.Action onReadyModal)
    {
        this.specialCustomerModalDisplayOption = new ReceptionSpecialCustomerModalDisplayOption(this.SelectedSpecialCustomer, this.Giveup, this.LeaveTimePast);
        AppMgrs.scene.ShowModal(this.specialCustomerModalDisplayOption);
        onReadyModal?.Invoke();
    }

    /// <summary>
    /// 特別顧客がタップされた時の処理
    /// 通常顧客選択Panelから呼び出し用のメソッド
    /// </summary>
    private void SelectedSpecialCustomer(ReceptionCustomerData customer)
    {
        this.receptionContext.selectedCustomer = customer;
        this.TransitionSupportSelectPanel();
    }

    private void Giveup()
    {
        // 退店タイマーの処置。サーバーからデータ取る前にリミットタイム確認
        if (AppDateTime.IsPast(Cache.user.room.reception.customer.leaveTime))
        {
            this.LeaveTimePast();
            return;
        }

        // Sends an empty parameter set; the response's action.reception replaces the cached
        // reception data before returning to the room.
        var ac = new ApiAccess("battle/giveup/index", new Dictionary<object, object>(), (serverAccess, appData) =>
        {
            this.BackToRoomTop(appData["action"]["reception"]);
        });
        AppMgrs.access.AccessSet(ac, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
    }

    private void TransitionEventCustomerSelectModal(System.Action onReadyModal)
    {
        // The event modal reports its choice through SelectedCommonCustomer, so event and common
        // customers take the same path to support selection.
        this.eventCustomerSelectModalDisplayOption = new ReceptionEventCustomerSelectModalDisplayOption(this.receptionContext, onReadyModal, this.SelectedCommonCustomer);
        AppMgrs.scene.ShowModal(this.eventCustomerSelectModalDisplayOption);
    }

    /// <summary>
    /// 助っ人選択Panelに遷移
    /// </summary>
    private void TransitionSupportSelectPanel()
    {
        var option = new ReceptionSupportSelectModalDisplayOption(receptionContext, SelectedSupport);
        AppMgrs.scene.ShowModal(option);
    }

    /// <summary>
    /// 助っ人を選択した時の処理
    /// </summary>
    private void SelectedSupport(ReceptionSupportInfo support)
    {
        // モーダル下に回ってるフレームがstateの書き換えを返さないように、ここでstate更新
        this.receptionContext.supportInfo = support;

        // モーダルを消す処理
        if (this.commonCustomerSelectModalDisplayOption != null)
        {
            // Each held modal option is hidden and cleared, so only modals opened by this
            // transitioner are closed and a second call closes nothing.
            this.commonCustomerSelectModalDisplayOption.HideModal();
            this.commonCustomerSelectModalDisplayOption = null;
        }

        if (this.specialCustomerModalDisplayOption != null)
        {
            this.specialCustomerModalDisplayOption.HideModal();
            this.specialCustomerModalDisplayOption = null;
        }

        if (this.eventCustomerSelectModalDisplayOption != null)
        {
            this.eventCustomerSelectModalDisplayOption.HideModal();
            this.eventCustomerSelectModalDisplayOption = null;
        }

        // 選択待合室表示中にお客さんが出現した時に助っ人を選択した後で
        // 再度Modalを表示しないようにフラグを立てておく
        switch (this.receptionContext.selectedCustomer.customerType)
        {
            // Special and common selections mark the room to keep their modal from reopening;
            // event and other types set neither flag.
            case DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL:
                this.roomContext.isKeepSpecialCustomerModal = true;
                break;

            case DEFINE_APP.RECEPTION.CUSTOMER.COMMON:
                this.roomContext.isKeepCommonCustomerModal = true;
                break;
                
            default:
                break;
        }

        // デッキ選択パネルに遷移
        TransitionDeckSelectPanel();
    }

    /// <summary>
    /// デッキ選択Panelに遷移
    /// </summary>
    private void TransitionDeckSelectPanel()
    {   
        AppMgrs.scene.Next(new ReceptionDeckSelectPanelDisplayOption(receptionContext, SelectedDeck, LeaveTimePast));
    }

    /// <summary>
    /// Stores the deck choice and stamina rate, completing the context before the game scene loads.
    /// </summary>
    private void SelectedDeck(int deckIndex, int staminaRate)
    {
        this.receptionContext.deckIndex = deckIndex;
        this.receptionContext.staminaRate = staminaRate;
        TransitionReceptionGame();
    }

    //接客ゲームページに遷移
    private void TransitionReceptionGame()
    {
        // The game page option wraps the same context object that was filled during this flow.
        var miniGameDisplayOption = new MiniGameSceneDisplayOption(new ReceptionGamePageDisplayOption(this.receptionContext, false));
        AppMgrs.app.LoadLevel(miniGameDisplayOption);
    }

    public void SetTutorialSpecialCustomerMask()
    {
        // Needs ShowSpecialCustomerSelectModal to have stored the option first; if the controller
        // is not a ReceptionSpecialCustomerModalController the cast gives null and nothing
        // happens.
        var modal = this.specialCustomerModalDisplayOption.modalCtrl as ReceptionSpecialCustomerModalController;
        if (modal != null)
        {
            modal.SetTutorialMask();
        }
    }
}
