// Stand-in of the Google Play services package: a sign-in service is not rebuilt. Connect answers as a
// machine without Play services does: a failed result with code 1 (SERVICE_MISSING).
using System;

public class GooglePlayConnectionResult
{
	public int code;
	public bool IsSuccess { get { return code == 0; } }
}

public class GooglePlayConnection
{
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	public static readonly GooglePlayConnection Instance = new GooglePlayConnection();

	public void Connect()
	{
		ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { code = 1 });
	}
}
