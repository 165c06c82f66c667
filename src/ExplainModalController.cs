using UnityEngine;

/// <summary>
/// Explanation modal: the option's pages one at a time through FrontExplainDataView. The next
/// button turns the page; after the last page the modal closes and calls the option's callback.
/// </summary>
public class ExplainModalController : ModalController
{
	[SerializeField] FrontExplainDataView explainDataView;
	[SerializeField] ButtonComponent btnNext;

	int pageIndex;

	protected override void ViewActionInstantiate()
	{
		pageIndex = 0;
		explainDataView.Init(GetOption<ExplainModalDisplayOption>().explainDataArr[pageIndex]);
		btnNext.BtnInit(OnNext);
		base.ViewActionInstantiate();
	}

	void OnNext()
	{
		var option = GetOption<ExplainModalDisplayOption>();
		pageIndex++;
		if (pageIndex < option.explainDataArr.Count)
		{
			explainDataView.Init(option.explainDataArr[pageIndex]);
			return;
		}
		HideModal(option.callback);
	}
}
