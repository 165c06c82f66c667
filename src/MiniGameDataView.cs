/*
 * A tappable mini game tile showing a title taken from the game data and a supplied texture. A tap
 * hands the same data back through the caller's callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameDataView : PrefabBehaviour {

	public ButtonComponent 	btn;
	public Text 			title;
	public RawImage			imgMiniGame;

	private AppData			appData;

	private Action<AppData>	callback;

	public override void Initialize() {
		base.Initialize();

		// The object is made visible as part of initialization.
		UtilComponent.SetActive( this.gameObject, true );
	}

	public void Init( AppData appData, Action<AppData> callback, Texture texture ) {

		btn.BtnInit( OnPush, ButtonComponent.Trigger.OnClick );

		this.appData = appData;
		// The title is read from the gm_title entry and cast to string.
		title.text = ( string )appData["gm_title"];

		this.callback = callback;
		this.imgMiniGame.texture = texture;
	}

	private void OnPush() {
		if ( callback != null ) {
			callback( appData );
		}
	}
}
