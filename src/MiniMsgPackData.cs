using MiniMessagePack;

////////////////////////////////////////////////
/// <summary>
/// Mini MessagePack data.
/// </summary>
public class MiniMsgPackData : MiniJsonData {
    public MiniMsgPackData(object dict) : base(dict) {

    }

    /// <summary>
    /// Deserialize the specified message pack.
    /// </summary>
    public static AppData Deserialize (byte[] bytes) {
        var packer = new MiniMessagePacker();
        // The unpacked object is wrapped as MiniJsonData, so it is read by MiniJsonData's map,
        // list and scalar rules.
        return new MiniJsonData(packer.Unpack(bytes));
    }
}
