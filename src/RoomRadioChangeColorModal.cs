/*
 * Builds a palette of radio background colors from the RADIO_COLORS config string, parsed as JSON,
 * with one color unit per entry. Picking a unit passes its color to the option's change callback
 * and hides the modal.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomRadioChangeColorModal : ModalController
{
    /// <summary>親オブジェクト</summary>
    [SerializeField]
    private Transform contents = null;
    

    /// <summary>ディスプレイオプション</summary>
    private RoomRadioChangeColorModalDisplayOption displayOption = null;



    protected override void ViewActionInstantiate()
    {
        // DisplayOptionを受取
        this.displayOption = GetOption<RoomRadioChangeColorModalDisplayOption>();

        string color_data_string = MST_CONFIG.RADIO_COLORS;

        AppData color_data = MiniJsonData.Deserialize(color_data_string);

        foreach (KeyValuePair<object, object> data in color_data)
        {            
            var recv = PrefabBehaviour.Load<RoomRadioChangeColorUnit>("Prefabs/Parts/Room/Radio/RoomRadioChangeColorUnit", this.contents);
            // Every unit shares this handler, so any pick both reports the color, when a callback
            // exists, and closes the modal.
            recv.Prepare((string)(data.Value as AppData), (Color selectColor) =>
            {
                if (this.displayOption != null && this.displayOption.onChangeColor != null)
                    this.displayOption.onChangeColor(selectColor);

                this.HideModal();
            });
        }

        base.ViewActionInstantiate();
    }

}
