/// <summary>
/// Option for the pause modal that carries whether the give-up button may show; prefabPath always
/// returns a fixed path, whatever string the constructor received.
/// </summary>
public class MiniGamePauseModalDisplayOption : ModalDisplayOption
{
    public MiniGamePauseModalDisplayOption(string prefabPath, bool isDisplayGiveUpButton) : base(prefabPath)
    {
        this.isDisplayGiveUpButton = isDisplayGiveUpButton;
    }

    public override string prefabPath
    {
        get
        {
            return "GMCommon/Prefabs/Modal/MiniGamePauseModal";
        }
    }

    public bool isDisplayGiveUpButton { get; private set; }
}
