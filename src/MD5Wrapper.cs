/*
 * Returns the MD5 hash of a string's UTF-8 bytes as lowercase hex.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

[NotConvertedAttribute]
[NotRenamedAttribute]
public static class MD5Wrapper
{
	[NotRenamedAttribute]
	public static string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hash bytes to a string (base 16)
		string hashString = string.Empty;
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Each byte becomes two hex digits; padding keeps a byte such as 0x0A as 0a rather
			// than a.
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		return hashString.PadLeft(32, '0');
	}
}
