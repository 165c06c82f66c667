/*
 * Settings for showing a modal: its prefab path, its modal kind, a string-keyed option dictionary
 * and per-button actions. Every constructor fills in default DONE, CANCEL and NONE buttons for any
 * key the caller leaves out, and binds each default to this instance. Those defaults close the
 * modal through HideModal, which acts only after SetController has supplied a ModalController.
 */
using System;
using System.Collections.Generic;

public class ModalDisplayOption : DisplayOption
{
    public IDictionary<string, Object> option;
    public IDictionary<BTN_TYPE, ModalBtnOption> action;
    public enum MODAL_TYPE
    {
        NORMAL,
        MENU,
        SYSTEM
    }

    public ModalController modalCtrl { get; private set; }
    /// <summary>
    /// Field initializers run before any constructor body, so this per-instance dictionary is
    /// already filled when the constructors copy defaults from it.
    /// </summary>
    public IDictionary<BTN_TYPE, ModalBtnOption> modalBtnOptionDic = new Dictionary<BTN_TYPE, ModalBtnOption>
    {
        {BTN_TYPE.DONE,     new ModalBtnOption("決定",    DEFINE_APP.SE_ID.DONE,    (ModalDisplayOption modalDispOpt) => { modalDispOpt.HideModal(); }, true) },
        {BTN_TYPE.CANCEL,   new ModalBtnOption("閉じる",  DEFINE_APP.SE_ID.CANCEL,  (ModalDisplayOption modalDispOpt) => { modalDispOpt.HideModal(); }, true) },
        {BTN_TYPE.NONE,     new ModalBtnOption("なし",    DEFINE_APP.SE_ID.NONE,    (ModalDisplayOption modalDispOpt) => { modalDispOpt.HideModal(); }, true) },
    };
    public MODAL_TYPE modalType { get; private set; }

    public ModalDisplayOption(string prefabPath) : base()
    { Constructor(prefabPath, MODAL_TYPE.NORMAL); }
    public ModalDisplayOption(string prefabPath, bool isSystemModal) : base()
    {
        // A true flag gives SYSTEM and false gives MENU, so this overload never produces NORMAL.
        MODAL_TYPE modalType = isSystemModal ? MODAL_TYPE.SYSTEM : MODAL_TYPE.MENU;
        Constructor(prefabPath, modalType);
    }
    public ModalDisplayOption(string prefabPath, MODAL_TYPE modalType) : base()
    { Constructor(prefabPath, modalType); }
    public ModalDisplayOption(string prefabPath, IDictionary<string, Object> option, IDictionary<BTN_TYPE, ModalBtnOption> action, MODAL_TYPE modalType) : base()
    {
        _prefabPath = prefabPath;
        this.modalType = modalType;
        this.option = option;
        // Caller-supplied entries win: defaults from _default are added only for keys that option
        // lacks. A null option or action throws here.
        foreach (var pair in _default)
        { if (!this.option.ContainsKey(pair.Key)) { this.option.Add(pair.Key, pair.Value); } }
        this.action = action;
        // Only the default buttons get bound to this instance; ModalBtnOption values the caller
        // passed in are kept as given.
        foreach (var pair in modalBtnOptionDic)
        { if (!this.action.ContainsKey(pair.Key)) { var v = pair.Value; v.SetModalDisplayOption(this); this.action.Add(pair.Key, v); } }
    }

    void Constructor(string prefabPath, MODAL_TYPE modalType)
    {
        _prefabPath = prefabPath;
        option = new Dictionary<string, Object>();
        action = new Dictionary<BTN_TYPE, ModalBtnOption>();
        this.modalType = modalType;
        foreach (var pair in modalBtnOptionDic)
        { if(!action.ContainsKey(pair.Key)) { var v = pair.Value; v.SetModalDisplayOption(this); action.Add(pair.Key, v); } }
    }

    /// <summary>
    /// Without a controller this does nothing, and cb is never invoked.
    /// </summary>
    public void HideModal(Action cb = null)
    {
        if (modalCtrl == null)
        { return; }
        modalCtrl.HideModal(cb);
    }

    public void SetController(ModalController modalCtrl) { this.modalCtrl = modalCtrl; }
}
