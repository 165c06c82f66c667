/*
 * Display option for the explain modal prefab: it loads the explain entries for one id from the
 * master cache and carries the close callback and curtain flag.
 */
using System.Collections.Generic;

/// <summary>
/// 説明モーダル
/// </summary>
public class ExplainModalDisplayOption : ModalDisplayOption
{
	public ExplainModalDisplayOption(int frontExplainId, System.Action callback = null, bool isCurtain = true) : base("Prefabs/Modal/Common/ExplainModal")
	{
		explainDataArr = Cache.mst.frontExplain[frontExplainId];
		this.callback = callback;
		this.isCurtain = isCurtain;
	}

	public IList<MstFrontExplainData> explainDataArr { get; private set; }
	public bool isCurtain { get; private set; }
	public System.Action callback { get; private set; }
}
