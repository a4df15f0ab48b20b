/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the digest as lowercase hex, two characters
 * per byte.
 */
using System;
using System.Text;
using System.Security.Cryptography;

[UnityEngine.NotRenamedAttribute]
[UnityEngine.NotConvertedAttribute]
public static class MD5Wrapper
{
    /// <summary>
    /// Return string in MD5
    /// </summary>
    /// <param name="strToEncrypt">Original string</param>
    /// <returns>MD5 string</returns>
	[UnityEngine.NotRenamedAttribute]
    public static string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);
        md5.Clear();

        string hashString = string.Empty;

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Base-16 conversion drops leading zeros, so byte 0x0A gives "a", which PadLeft turns
            // into "0a" to keep every byte at exactly two characters.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        return hashString.PadLeft(32, '0');
    }
}
