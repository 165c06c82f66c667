/// <summary>
/// A user row for something unlocked by a master condition (voice, costume, motion, episode...).
/// </summary>
public interface IUserUnlockInfo
{
	bool isOpen { get; }
	IMstUnlockInfo mstUnlock { get; }
}
