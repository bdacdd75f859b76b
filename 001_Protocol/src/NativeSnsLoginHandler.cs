/// <summary>
/// A callback for a native SNS login, given a success flag and a token or reason.
/// </summary>
public delegate void NativeSnsLoginHandler(bool success, string tokenOrReason);
