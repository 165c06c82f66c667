/// <summary>
/// An error the player is told about: code, title and message, and what happens after the modal.
/// </summary>
public class AppError
{
	public enum Type
	{
		// The modal reboots the app.
		RebootModal,
		// The modal closes and the game goes on.
		ResumeModal,
		Resume,
		// Broken break (resume) data: the modal offers to delete it, then reboots.
		AppDataKvs,
	}

	public readonly string code;
	public readonly string title;
	public readonly string message;
	public readonly Type behavior;

	public AppError(string code, string title, string message, Type behavior)
	{
		this.code		= code;
		this.title		= title;
		this.message	= message;
		this.behavior	= behavior;
	}

	public override string ToString()
	{
		return string.Format("{0}:{1}:{2}", code, title, message);
	}

	// Data errors: a JSON value of the wrong type (MiniJsonData), a wrong node in break data
	// (TreeData), a wrong SQLite row (SQLiteData), SQLite failures (SQLiteDB).
	public static readonly AppError FE11111	= new AppError("FE11111", "データエラー", "中断データが不正です。", Type.AppDataKvs);
	public static readonly AppError FE11113	= new AppError("FE11113", "データエラー", "中断データが不正です。", Type.AppDataKvs);
	public static readonly AppError FE11114	= new AppError("FE11114", "データエラー", "中断データが不正です。", Type.AppDataKvs);
	public static readonly AppError FE11120	= new AppError("FE11120", "データエラー", "データの形式が不正です。", Type.RebootModal);
	public static readonly AppError FE11121	= new AppError("FE11121", "データエラー", "データの形式が不正です。", Type.RebootModal);
	public static readonly AppError FE11140	= new AppError("FE11140", "データエラー", "データの形式が不正です。", Type.RebootModal);
	public static readonly AppError FE11141	= new AppError("FE11141", "データエラー", "データの形式が不正です。", Type.RebootModal);
	public static readonly AppError FE11200	= new AppError("FE11200", "システムエラー", "データベースを開けませんでした。", Type.RebootModal);
	public static readonly AppError FE11201	= new AppError("FE11201", "システムエラー", "データベースの操作に失敗しました。", Type.RebootModal);
	public static readonly AppError FE11202	= new AppError("FE11202", "システムエラー", "データベースの操作に失敗しました。", Type.RebootModal);
	public static readonly AppError FE11203	= new AppError("FE11203", "システムエラー", "データベースの読み込みに失敗しました。", Type.RebootModal);
	public static readonly AppError FE11204	= new AppError("FE11204", "システムエラー", "データベースの書き込みに失敗しました。", Type.RebootModal);
	public static readonly AppError FE11205	= new AppError("FE11205", "システムエラー", "データベースの書き込みに失敗しました。", Type.RebootModal);
}
