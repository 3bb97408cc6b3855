using System;

/// <summary>
/// Receives the reply of an HTTP request.
/// </summary>
public interface XTPLCallBack
{
	void OnSucess(byte[] result);
	void OnException(Exception e);
	bool isDone { get; set; }
}
