/// <summary>
/// アバターと連動してアクションするオブジェクト
/// </summary>
public interface IActionWithAvatar
{
	/// <summary>
	/// Plays alongside avatarModelRoot and takes onAnimationEnded as the callback for when the
	/// animation ends.
	/// </summary>
	void PlayActionWithAvatar(AvatarModelRoot avatarModelRoot, System.Action onAnimationEnded);

	bool IsActionContinue();

	void PlayActionCommand(string command, object option);
}
