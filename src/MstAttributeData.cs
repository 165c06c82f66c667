public class MstAttributeData : MstBaseData
{
    public MstAttributeData(AppData data) { SetData(data); }

    /// <summary>
    /// 属性ID
    /// </summary>
    public int attributeId { get; private set; }

    /// <summary>
    /// 属性名
    /// </summary>
    public string attributeName { get; private set; }

    /// <summary>
    /// 属性画像
    /// </summary>
    public string attributeImg { get; private set; }

    /// <summary>
    /// データの設定
    /// </summary>
    /// <param name="attributeParam"></param>
    public override void SetData(AppData attributeParam)
    {
        // All three keys are required; a missing key or a wrong type throws.
        attributeId = (int)attributeParam["attribute_id"];
        attributeName = (string)attributeParam["attribute_name"];
        attributeImg = (string)attributeParam["attribute_img"];
    }
}
