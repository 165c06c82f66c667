/*
 * Shows queued application errors as system modals, one at a time. Each frame, Update calls the
 * parameterless ErrorHandler. While isProcess is true it does nothing. Otherwise it takes the
 * first error from AppException's list, builds and shows its modal through the AppError overload,
 * and then removes that error from the list. The overload calls ProcessIncrement before building
 * the modal. The default modal's close button calls ProcessDecrement and checks the queue again.
 * The RebootModal button calls ProcessDecrement and reboots, and both AppDataKvs buttons end in
 * AppMgrs.app.Reboot.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppErrorMonoManager : ContentsBehaviour
{
    void Update()
    {
        ErrorHandler();
    }

    private void ErrorHandler()
    {
        // While isProcess is true nothing is taken from the queue, so errors stay listed until a
        // later frame finds it false.
        if (isProcess)
        {
            return;
        }

        var errors = AppException.GetAppErrorList();
        if (errors.Count.Equals(0))
        {
            return;
        }

        // Only the first error is handled per call, and it is removed only after its modal has
        // been shown, so the next call sees the following one.
        var error = errors[0];
        ErrorHandler(error);
        AppException.RemoveAppError(error);
    }

    public void ErrorHandler(AppError error)
    {
        // ProcessIncrement runs before the modal exists; only the default and RebootModal button
        // callbacks call ProcessDecrement.
        ProcessIncrement();
        // モーダル構築
        const string baseMessage = "{0}\n（エラーコード：{1}）\n{2}";
        // Types not matched below keep an empty subMessage, so their message ends with a bare line
        // break.
        var subMessage = string.Empty;
        switch (error.behavior)
        {
            case AppError.Type.AppDataKvs:
                subMessage = "エラーが続く場合、中断情報を削除して下さい";
                break;
            case AppError.Type.RebootModal:
                subMessage = "※タップでゲームを再起動します。";
                break;
            case AppError.Type.ResumeModal:
                subMessage = "※タップでゲーム画面に戻ります。";
                break;
        }
        // Example: message "Timeout", code 500 and RebootModal give three lines: "Timeout", then
        // "（エラーコード：500）", then the reboot hint.
        var message = string.Format(baseMessage, error.message, error.code, subMessage);

        ModalDisplayOption modalOption;
        switch (error.behavior)
        {
            // Both buttons here reboot: DONE goes through DeleteAppDataKVSError, whose body is a
            // reboot, and CANCEL reboots directly.
            case AppError.Type.AppDataKvs:
                string modalPath = "Prefabs/Modal/Common/OneBtnModal";
                var modalOptionPath = new Dictionary<string, object>()
            {
                { "title", error.title },
                { "message", message },
                { "buttonType", DEFINE_APP.MODAL.BUTTON_TYPE.ONE }
            };
                var modalBtnOptions = new Dictionary<BTN_TYPE, ModalBtnOption>()
            {
                { BTN_TYPE.DONE, new ModalBtnOption("決定", DEFINE_APP.SE_ID.DONE, (ModalDisplayOption modalDispOpt) =>
                    {
                        DeleteAppDataKVSError();
                    }, true)
                },
                { BTN_TYPE.CANCEL, new ModalBtnOption("閉じる", DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption modalDispOpt) =>
                    {
                        AppMgrs.app.Reboot();
                    }, true)
                }
            };
                modalOption = new ModalDisplayOption(modalPath, modalOptionPath, modalBtnOptions, ModalDisplayOption.MODAL_TYPE.SYSTEM);
                break;
            case AppError.Type.RebootModal:
                // Built with the path-only constructor and then given action and option; its
                // single button is keyed CANCEL though it is labelled 決定.
                modalOption = new ModalDisplayOption("Prefabs/Modal/Common/OneBtnModal", true);
                modalOption.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
            {
                { BTN_TYPE.CANCEL,
                  new ModalBtnOption("決定", DEFINE_APP.SE_ID.CANCEL,
                                     (ModalDisplayOption modalDispOpt) => {
                                         ProcessDecrement();
                                         AppMgrs.app.Reboot();
                                     }, true
                                     )
                }
            };
                modalOption.option = new Dictionary<string, object>()
            {
                { "title", error.title },
                { "message", message },
                { "buttonType", DEFINE_APP.MODAL.BUTTON_TYPE.ONE }
            };
                break;
            // Every other error type gets a close-only modal, built without the buttonType option.
            default:
                string path = "Prefabs/Modal/Common/OneBtnModal";
                var modalOptionError = new Dictionary<string, object>()
            {
                { "title", error.title },
                { "message", message }
            };
                var modalBtnOptionsError = new Dictionary<BTN_TYPE, ModalBtnOption>()
            {
                { BTN_TYPE.CANCEL, new ModalBtnOption("閉じる", DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption modalDispOpt) => {
                        // After hiding, the parameterless ErrorHandler runs at once so the next
                        // queued error, if any, is shown without waiting for Update.
                        ProcessDecrement();
                        modalDispOpt.HideModal(null);
                        ErrorHandler();
                    }, true)
                }
            };
                modalOption = new ModalDisplayOption(path, modalOptionError, modalBtnOptionsError, ModalDisplayOption.MODAL_TYPE.SYSTEM);
                break;
        }
        AppMgrs.scene.ShowModal(modalOption);
    }

    /// <summary>
    /// Called by the AppDataKvs confirm button; its body only reboots the app.
    /// </summary>
    public void DeleteAppDataKVSError()
    {
        AppMgrs.app.Reboot();
    }
}
