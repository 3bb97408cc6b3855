/**
 * This is the interface for pulling the data from the facebook
 */
public interface IPullFacebookData
{
	
	void LoginSuccess();
	
	
	void ReauthSuccess();
	
	
	bool IsSessionValid();
	
	/// <summary>
	/// Takes an array so several permissions can be checked in one call.
	/// </summary>
	bool IsPermission(string[] permission);
	
	void Request ( string query, FacebookDataReciever.TypeOFRequest type);
	
	void GetLeaderBoard(string fbappid);
}
