using System;
using System.Text;

/// <summary>
/// Plain reversible encoding of stored values: Base64 of the UTF-8 bytes.
/// </summary>
public static class Security
{
	public static string Encrypt(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}

	public static string Decrypt(string text)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(text));
	}
}
