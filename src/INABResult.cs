using UnityEngine;

/// <summary>
/// The plugin's answer to a request: whether it succeeded, its response code and message.
/// </summary>
public class INABResult
{
	public bool isSuccess;
	public int code;
	public string message;
}
