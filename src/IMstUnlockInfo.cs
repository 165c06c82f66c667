/// <summary>
/// The master side of an unlockable: what it is, its kind, and the message shown when unlocked.
/// </summary>
public interface IMstUnlockInfo
{
	string description { get; }
	string unlockType { get; }
	string releaseMessage { get; }
	string releaseCondition { get; }
}
