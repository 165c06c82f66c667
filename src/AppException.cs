using System;
using System.Collections.Generic;

/// <summary>
/// An exception carrying an AppError. Each one raised is queued for AppErrorMonoManager, which
/// shows the errors one by one; a caller that handles the exception itself takes it back with
/// Remove().
/// </summary>
public class AppException : Exception
{
	private static readonly List<AppError> appErrorList = new List<AppError>();
	private static readonly object listLock = new object();

	public AppError appError { get; private set; }

	public AppException(AppError appError) : this(appError, null) { }

	public AppException(AppError appError, Exception innerException)
		: base(appError == null ? "AppException" : appError.ToString(), innerException)
	{
		this.appError = appError;
		if (appError == null) {
			return;
		}
		lock (listLock) {
			appErrorList.Add(appError);
		}
		AppDebug.Log(innerException == null ? Message : Message + "\n" + innerException, "AppError");
		try {
			AppAnalysis.AppException(appError, this, innerException);
		} catch (Exception) {
			// Reporting must never raise a second error.
		}
	}

	// The exception was handled: its error is not shown.
	public void Remove()
	{
		RemoveAppError(appError);
	}

	// A copy of the queued errors, oldest first.
	public static List<AppError> GetAppErrorList()
	{
		lock (listLock) {
			return new List<AppError>(appErrorList);
		}
	}

	public static void RemoveAppError(AppError appError)
	{
		lock (listLock) {
			appErrorList.Remove(appError);
		}
	}
}
