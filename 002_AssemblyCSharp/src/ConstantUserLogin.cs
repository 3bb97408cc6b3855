/// <summary>
/// Holds the signed-in user's name, email, unique id and password as static strings, each starting
/// empty.
/// </summary>
public class ConstantUserLogin 
{
	public static string userName;
	public static string emailId;
	public static string Uniqueid;
	public static string password;
	// Use this for initialization
	static ConstantUserLogin()
	{
		emailId = string.Empty;
		userName = string.Empty;
		Uniqueid = string.Empty;
		password = string.Empty;
	}
	
}
