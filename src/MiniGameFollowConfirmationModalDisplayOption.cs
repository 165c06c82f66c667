/*
 * Carries the supporting user and an optional close callback to the follow confirmation modal;
 * both are fixed at construction.
 */
using System;

public class MiniGameFollowConfirmationModalDisplayOption : ModalDisplayOption
{
    public MiniGameFollowConfirmationModalDisplayOption(string prefabPath, ReceptionSupportInfo support, Action callback) : base(prefabPath)
    {
        this.support = support;
        this.callback = callback;
    }

    public ReceptionSupportInfo support { get; private set; }
    public Action callback { get; private set; }
};
