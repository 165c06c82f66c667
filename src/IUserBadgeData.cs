/// <summary>
/// A user row that can carry a "new" badge, grouped by up to two ids (-1 when unused).
/// </summary>
public interface IUserBadgeData
{
	bool isBadge { get; set; }
	long baseId1 { get; }
	long baseId2 { get; }
	// The row as the server knows it, for the read-badge report.
	string tableName { get; }
	string uniqueColumnName { get; }
	long uniqueID { get; }
}
