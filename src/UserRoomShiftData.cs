/*
 * Holds one room shift: five character slots read from server data, with lookups by 1-based slot
 * number and a membership test.
 */
using UnityEngine;

public class UserRoomShiftData {
    public int user_shift_id { get; private set; }
    public int room_id { get; private set; }
    public int chara1_id { get; private set; }
    public int chara2_id { get; private set; }
    public int chara3_id { get; private set; }
    public int chara4_id { get; private set; }
    public int chara5_id { get; private set; }

    private int[] _charaIds;
    public  int[] charaIds {
        get {
            // The array is built once, on first access, from the five slot fields and then cached;
            // the same array is returned every time.
            if (this._charaIds == null) {
                this._charaIds    = new int[5];
                this._charaIds[0] = this.chara1_id;
                this._charaIds[1] = this.chara2_id;
                this._charaIds[2] = this.chara3_id;
                this._charaIds[3] = this.chara4_id;
                this._charaIds[4] = this.chara5_id;
            }
            return this._charaIds;
        }
    }

    public UserRoomShiftData(AppData appData) {
        this.user_shift_id = (int)appData["user_shift_id"];
        this.room_id       = (int)appData["room_id"];
        this.chara1_id     = (int)appData["chara1_id"];
        this.chara2_id     = (int)appData["chara2_id"];
        this.chara3_id     = (int)appData["chara3_id"];
        this.chara4_id     = (int)appData["chara4_id"];
        this.chara5_id     = (int)appData["chara5_id"];
    }
    
    public UserCharaData GetUserCharaFromSlot(int slotNo) {
        // Slots are 1-based: slot 1 reads index 0. A slot of 0 or above 5 returns null, as does a
        // character id with no user character.
        if (slotNo <= 0 || slotNo > this.charaIds.Length) { return null; }

        int charaId = this.charaIds[slotNo - 1];
        if (!Cache.user.chara.ContainsKey(charaId)) { return null; }

        return Cache.user.chara[charaId];
    }

    public bool IsShiftChara(int charaId) {
        bool isShift = false;
        for (int i = 0; i < this.charaIds.Length; i++) {
            // Scans all five slots and returns true if any of them matches.
            isShift |= (this.charaIds[i] == charaId);
        }

        return isShift;
    }
}
