/// <summary>
/// Passes one login bonus's user data and a callback to the modal loaded from the prefab path; the
/// callback receives that modal's option so it can hide it.
/// </summary>
public class LoginBonusDisplayOption : ModalDisplayOption
{
	public LoginBonusDisplayOption(string prefabPath, UserLoginBonusData userData, System.Action<ModalDisplayOption> callBack) : base(prefabPath)
	{
		this.userData = userData;
		this.callBack = callBack;
	}

	public string moviePath {get; private set;}
	public UserLoginBonusData userData {get; private set;}
	public System.Action<ModalDisplayOption> callBack {get; private set;}
}
