/*
 * Holds a user's profile and session fields, with guest defaults and the device id from Unity's
 * SystemInfo.
 */
using UnityEngine;

public class UserInfo{
    public string facebookID;
    public string firstName;
    public string lastName;
    public string gender;
    public string email;
    public string platform;
    public string deviceID;
    public string errorMessage;
    public string accessToken;

    /// <summary>
    /// Guest defaults: the name Guest User and platform "ANDROID"; errorMessage stays null.
    /// </summary>
    public UserInfo()
    {
        facebookID = string.Empty;
        firstName = "Guest";
        lastName = "User";
        gender = string.Empty;
        email = string.Empty;
        deviceID = SystemInfo.deviceUniqueIdentifier;
        platform = "ANDROID";
        accessToken = string.Empty;
    }

    /// <summary>
    /// Runs the guest constructor first, then overwrites the profile fields and the access token
    /// and sets platform to "Android".
    /// </summary>
    public UserInfo(string p_facebookID, string p_firstName, string p_lastName, string p_gender, string p_email, string p_accessToken)
        : this()
    {
        facebookID = p_facebookID;
        firstName = p_firstName;
        lastName = p_lastName;
        gender = p_gender;
        email = p_email;
		accessToken=p_accessToken;
        errorMessage = null;
        deviceID = SystemInfo.deviceUniqueIdentifier;
        platform = "Android";
    }

    /// <summary>
    /// Does not chain to the guest constructor, so every field except errorMessage comes from the
    /// arguments, platform and device id included.
    /// </summary>
    public UserInfo(string p_facebookID, string p_firstName, string p_lastName, string p_gender, string p_email, string p_platform, string p_deviceID, string p_accessToken)
    {
        facebookID = p_facebookID;
        firstName = p_firstName;
        lastName = p_lastName;
        gender = p_gender;
        email = p_email;
        platform = p_platform;
        deviceID = p_deviceID;
        accessToken=p_accessToken;
        errorMessage = null;
    }
}
