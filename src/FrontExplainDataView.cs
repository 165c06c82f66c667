/*
 * Shows one explanation entry. Init stores the data and SetView fills the title and detail text,
 * then shows the image or plays the movie only when both the component and its path are set,
 * hiding each otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrontExplainDataView : PrefabBehaviour
{
	[SerializeField]
	private Text txtTitle;				//タイトル
	[SerializeField]
	private Text txtDetail;				//解説文
	
	[SerializeField]
	private GameImageView image;					//画像
	
	[SerializeField]
	private CriManaMovieWraper criManaMovieWraper;	//ムービー

	const bool IS_MOVIE_PLAY_STREAMING = true;

	public MstFrontExplainData explainData { get; private set; }		//解説データ

	//表示
	public void Init(MstFrontExplainData explainData)
	{
		this.explainData = explainData;
		SetView();
	}

	//表示
	public void SetView()
	{
		if (explainData == null) return;

		UtilComponent.SetLabel(txtTitle, explainData.title);
		UtilComponent.SetLabel(txtDetail, explainData.detail);
		

		if (criManaMovieWraper != null)
		{
			// Any movie from an earlier entry is stopped first, so calling SetView again with new
			// data does not leave the old movie running.
			criManaMovieWraper.StopMovie();
		}

		//画像表示
		bool isDisplayImage = image != null && !string.IsNullOrEmpty(explainData.imagePath);
		if (isDisplayImage)
		{
			image.LoadImageName(explainData.imagePath);
		}
		UtilComponent.SetActive(image, isDisplayImage);
		

		//ムービー表示
		var isDisplayMovie = criManaMovieWraper != null && !string.IsNullOrEmpty(explainData.moviePath);
		// The wrapper is activated before Init and PlayMovie run on it.
		UtilComponent.SetActive(criManaMovieWraper, isDisplayMovie);
		if (isDisplayMovie)
		{
			criManaMovieWraper.Init(explainData.moviePath, IS_MOVIE_PLAY_STREAMING);
			criManaMovieWraper.PlayMovie();
		}

	}
}
