/*
 * Holds a user-profile struct and a single-slot request tracker for server calls. FalconServer
 * keeps one current REQUEST_TAG: SendRequest only acts when the slot holds NO_REQUEST, a timeout
 * replaces the tag with TIMEOUT_REQUEST, and ResetRequestTag frees the slot for the next request.
 */
using UnityEngine;

public struct UserInfomation
{
	public string facebookID;
	public string firstName;
	public string lastName;
	public string gender;
	public string email;
	public string platform;
	public string deviceID;

	/// <summary>
	/// Device ID is read from SystemInfo.deviceUniqueIdentifier and the platform is fixed to
	/// "Android"; the second constructor takes both from the caller.
	/// </summary>
	public UserInfomation( string p_facebookID, string p_firstName, string p_lastName, string p_gender, string p_email )
	{
		facebookID = p_facebookID;
		firstName = p_firstName;
		lastName = p_lastName;
		gender = p_gender;
		email = p_email;
		deviceID = SystemInfo.deviceUniqueIdentifier;
		platform = "Android";
	}

	public UserInfomation( string p_facebookID, string p_firstName, string p_lastName, string p_gender, string p_email, string p_platform, string p_deviceID )
	{
	facebookID = p_facebookID;
		firstName = p_firstName;
		lastName = p_lastName;
		gender = p_gender;
		email = p_email;
		platform = p_platform;
		deviceID = p_deviceID;
	}
	
}

public class FalconServer : MonoManager<FalconServer> {

	enum REQUEST_TAG
    {
        NO_REQUEST = 0,
        TIMEOUT_REQUEST,
		FACEBOOK_LOGIN_REQUEST,
    };

    /// <summary>
    /// Only one request can be tracked at a time; any value other than NO_REQUEST blocks
    /// SendRequest.
    /// </summary>
    REQUEST_TAG 	m_currentRequest;

	#region Public Functions

	public void FacebookLogin()
	{
	}

	#endregion Public Functions

	#region Private Functions

	void SendRequest( REQUEST_TAG p_tag )
	{
		DUtil.Log("SEND REQUEST: " + p_tag );
		// IsRequestEmpty is called twice here, so a busy slot logs its error twice per send.
		DUtil.Log("Is Request Empty?" + IsRequestEmpty());
		if( IsRequestEmpty() )
		{
			switch( p_tag )
			{
				case REQUEST_TAG.FACEBOOK_LOGIN_REQUEST:
				break;


			}//switch( p_tag )
		}//if( IsRequestEmpty() )

	}

	void SuccessRequest()
	{
		
	}

	void FailedRequest()
	{
		
	}

	/// <summary>
	/// TIMEOUT_REQUEST is not NO_REQUEST, so after a timeout new requests stay blocked until
	/// ResetRequestTag runs.
	/// </summary>
	void TimeoutRequest()
	{
		DUtil.LogError(  "Current Request TIMEOUT"+ m_currentRequest );
		m_currentRequest = REQUEST_TAG.TIMEOUT_REQUEST;
	}

	bool IsRequestTimeout()
	{
		return (m_currentRequest == REQUEST_TAG.TIMEOUT_REQUEST ) ? true: false;
	}

	

	bool IsRequestEmpty()
	{
		if( m_currentRequest == REQUEST_TAG.NO_REQUEST )
		{
			return true;
		}
		else
		{


			DUtil.LogError( "Current Request processing:"+m_currentRequest);
			return false;
		}
	}

	void ResetRequestTag()
	{
		DUtil.Log( "Current Request is "+m_currentRequest+" will RESET"  );
		m_currentRequest = REQUEST_TAG.NO_REQUEST;
	}

	#endregion Private Functions
}
