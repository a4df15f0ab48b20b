using UnityEngine;
using System.Collections;

/// <summary>
/// This class holds user information based on its unique user id. The class stores
/// information about gender, birth year, friend count, as well as various details
/// about the device.
/// </summary>
public class GA_User
{
  #region Enums
  /// <summary>
  /// The gender for user submissions to the server. Some default settings may use this value.
  /// </summary>
  public enum Gender
  {
    /// <summary>
    /// No gender is provided
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// The user is male
    /// </summary>
    Male,

    /// <summary>
    /// The user is female
    /// </summary>
    Female
  }
  #endregion

  #region Public Functions

  /// <summary>
  /// Creation function for an unknown user
  /// </summary>
  public void NewUser(Gender gender, int? birth_year, int? friend_count)
  {
    // Every field after the friend count is null, so with Unknown gender, a zero or null birth
    // year and a null friend count nothing is queued.
    CreateNewUser(gender,
      birth_year, friend_count,
      null,
      null, null, null, null, null, null,
      null, null, null, null, null, null, null, null);
  }

  /// <summary>
  /// Creation function for iOS users
  /// </summary>
  public void NewUser(Gender gender, int? birth_year, int? friend_count, 
    string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string android_adID)
  {
    // The install-source fields and the Facebook id go through as null, so they are never added to
    // the submitted table.
    CreateNewUser(gender,
      birth_year, friend_count,
      ios_id, android_id, platform, device, os, osVersion, sdk,
      null, null, null, null, null, null, null, android_adID);
  }

  /// <summary>
  /// Creation function for Android users
  /// </summary>
  public void NewUser(Gender gender, int? birth_year, int? friend_count, 
    string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string installPublisher, string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword, string facebookID, string android_adID)
  {
    // Arguments must stay in CreateNewUser's parameter order; most are strings, so a swapped pair
    // would still compile.
    CreateNewUser(gender,
      birth_year, friend_count,
      ios_id, android_id, platform, device, os, osVersion, sdk, installPublisher, installSite, installCampaign, installAdgroup, installAd, installKeyword, facebookID, android_adID);
  }
  #endregion

  #region Private Functions

  /// <summary>
  /// Generic function to create NewUser event based on parameters. This selects from the
  /// available values and only sends values which are not null or otherwise out of bounds
  /// to the queue
  /// </summary>
  /// <param name="gender">Gender of user</param>
  /// <param name="birth_year">Birth year of user</param>
  /// <param name="friend_count">Number of friends</param>
  /// <param name="ios_id">IOS id string</param>
  /// <param name="android_id">Android id string</param>
  /// <param name="platform">Platform string</param>
  /// <param name="device">Device string</param>
  /// <param name="os">OS string</param>
  /// <param name="osVersion">OSVersion string</param>
  /// <param name="sdk">SDK string</param>
  /// <param name="installPublisher">Android: InstallPublisher from market referrer broadcast</param>
  /// <param name="installSite">Android: InstallSite from market referrer broadcast</param>
  /// <param name="installCampaign">Android: InstallCampaign from market referrer broadcast</param>
  /// <param name="installAdgroup">Android: InstallAdgroup from market referrer broadcast</param>
  /// <param name="installAd">Android: InstallAd from market referrer broadcast</param>
  /// <param name="installKeyword">Android: InstallKeyword from market referrer broadcast</param>
  /// <param name="facebookID">Android: pre-SDK version also storing Facebook user/device id</param>
  private void CreateNewUser(Gender gender, int? birth_year, int? friend_count,
    string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string installPublisher, string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword, string facebookID, string android_adID)
  {
    // create a new user with the specified data
    // Define a table with key/value pairs for any specified values
    Hashtable newUserFields = new Hashtable();
    // Unknown adds no gender key at all; the other two send a single char, 'M' or 'F'.
    if (gender == Gender.Male)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'M');
    else if (gender == Gender.Female)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'F');

    // A birth year of 0 counts as unset and is left out, while a friend count of 0 is still sent.
    if (birth_year.HasValue && birth_year.Value != 0)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Birth_year], birth_year.ToString());
    if (friend_count.HasValue)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count], friend_count.ToString());
    // Strings are only checked for null, so an empty string is still added as a field.
    if (ios_id != null)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Ios_id], ios_id);
    if (android_id != null)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Android_id], android_id);
    if (platform != null)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Platform], platform);
    if (device != null)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Device], device);
    if (os != null)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Os], os);
    if (osVersion != null)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.OsVersion], osVersion);
    if (sdk != null)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Sdk], sdk);
    if (installPublisher != null)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallPublisher], installPublisher);
    if (installSite != null)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallSite], installSite);
    if (installCampaign != null)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallCampaign], installCampaign);
    if (installAdgroup != null)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAdgroup], installAdgroup);
    if (installAd != null)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAd], installAd);
    if (installKeyword != null)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallKeyword], installKeyword);
    if (facebookID != null)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.FacebookID], facebookID);
    if (android_adID != null)
      newUserFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.AndroidAdID], android_adID);


    // If nothing is stored in the new user fields, there is no reason to send
    // E.g. if facebook is disabled and no other values exist
    if (newUserFields.Count == 0)
    {
      // Nothing to submit
      GA.LogWarning("GA: No data to send with NewUser event; event will not be added to queue");
      // This keeps an empty event out of the queue; the warning is the only trace that it was
      // dropped.
      return;
    }

    // Pass the settings to the queue
    GA_Queue.AddItem(newUserFields, GA_Submit.CategoryType.GA_User, false);
  }
  #endregion
}
