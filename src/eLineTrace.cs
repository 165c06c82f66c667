/// <summary>
/// Kinds of line-trace course segment; the value indexes GMLineTraceContext.prefabCourseItem.
/// </summary>
public enum eLineTrace
{
	Straight,
	Slash,
	Bow1,
	Bow2,
	Hairpin,
	HalfCircle,
	Saw1,
	Saw2,
}
