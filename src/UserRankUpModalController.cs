/*
 * Shows the player's rank-up. It fills in the old and new ranks and the released episode messages,
 * plays a sound effect, and finishes instantiation one frame later. Next hides the modal and then
 * runs the option's callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserRankUpModalController : ModalController
{
	[SerializeField]
	private Text txtRankUp;

    [SerializeField]
    private LayoutElement layoutElementRankUp;

    [SerializeField]
	private ButtonComponent nextButton;

    [SerializeField]
    Text beforeRankTxt;
    [SerializeField]
    Text afterRankTxt;

    private UserRankUpModalDisplayOption mdo;

	protected override void ViewActionInstantiate()
	{
        this.mdo = base.GetOption<UserRankUpModalDisplayOption>();

        UtilComponent.SetLabel(this.beforeRankTxt, this.mdo.beforeRank, false);
        UtilComponent.SetLabel(this.afterRankTxt, this.mdo.afterRank, false);

        string rankUpText = this.mdo.releasedEpisodeMessage;
        UtilComponent.SetLabel(this.txtRankUp, rankUpText);

        // When the message text is empty, its element is left out of the layout.
        this.layoutElementRankUp.ignoreLayout = string.IsNullOrEmpty(rankUpText);

        AppMgrs.audio.PlaySe("se_userrankup", null, Cache.CACHE_TYPE.PANEL);

        this.nextButton.BtnInit (this.OnNext);
        this.CallbackWaitForFrame(() => {
            base.ViewActionInstantiate();
        }, 1);
	}

	private void OnNext()
	{
		// If there is no callback, Next does nothing and the modal stays open.
		if (this.mdo.callback != null) {
			this.mdo.HideModal (delegate() {
				this.mdo.callback (this.mdo);
			});
		}
	}
}
