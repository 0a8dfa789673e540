using System;
using System.Security.Cryptography;
using System.Text;

public class MessageDate {

	/// <summary>
	/// The MD5 of the UTF-8 text as 32 lowercase hex digits.
	/// </summary>
	public static string JalrevexPwdMd5 (string str) {
		return Convert.ToHexStringLower (MD5.HashData (Encoding.UTF8.GetBytes (str)));
	}
}
