/*
 * Security helpers with no shared state: random tokens, hex MD5 digests, and symmetric encryption
 * that runs on the caller's SymmetricAlgorithm. The string methods wrap the byte methods. So
 * EncryptionString followed by DecryptionString, with the same algorithm key and IV, returns the
 * original text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Tokens, MD5 digests and AES encryption of local data.
/// </summary>
public static class UtilSecurity
{
	private const string TOKEN_CHARS = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

	// Random alphanumeric string of the given length.
	public static string CreateToken(int length)
	{
		var bytes = new byte[length];
		using (var rng = RandomNumberGenerator.Create()) {
			rng.GetBytes(bytes);
		}
		var sb = new StringBuilder(length);
		for (int i = 0; i < length; i++) {
			// Each random byte picks one of the 62 characters by remainder: byte 200 gives 200 %
			// 62 = 14, which is 'o'.
			sb.Append(TOKEN_CHARS[bytes[i] % TOKEN_CHARS.Length]);
		}
		return sb.ToString();
	}

	// Lower-case hex MD5 of the UTF-8 bytes.
	public static string GetMD5Value(string str)
	{
		// Null is hashed as the empty string, so null and "" give the same digest.
		return GetMD5Value(Encoding.UTF8.GetBytes(str ?? string.Empty));
	}

	public static string GetMD5Value(byte[] bytes)
	{
		byte[] hash;
		using (var md5 = MD5.Create()) {
			hash = md5.ComputeHash(bytes ?? new byte[0]);
		}
		var sb = new StringBuilder(hash.Length * 2);
		foreach (byte b in hash) {
			// "x2" writes each byte as two lower-case hex digits, so the 16-byte MD5 hash becomes
			// 32 characters.
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}

	public static byte[] EncryptionBytes(byte[] bytes, SymmetricAlgorithm key)
	{
		// Uses the algorithm object's own Key and IV, so the caller must set both first, and
		// decryption needs the same pair.
		using (ICryptoTransform encryptor = key.CreateEncryptor(key.Key, key.IV)) {
			return encryptor.TransformFinalBlock(bytes, 0, bytes.Length);
		}
	}

	public static byte[] DecryptionBytes(byte[] bytes, SymmetricAlgorithm key)
	{
		using (ICryptoTransform decryptor = key.CreateDecryptor(key.Key, key.IV)) {
			return decryptor.TransformFinalBlock(bytes, 0, bytes.Length);
		}
	}

	// UTF-8 text in, Base64 of the cipher bytes out.
	public static string EncryptionString(string str, SymmetricAlgorithm key)
	{
		return Convert.ToBase64String(EncryptionBytes(Encoding.UTF8.GetBytes(str), key));
	}

	public static string DecryptionString(string str, SymmetricAlgorithm key)
	{
		// Expects Base64 text such as EncryptionString produces; Convert.FromBase64String throws
		// FormatException on anything that is not valid Base64.
		return Encoding.UTF8.GetString(DecryptionBytes(Convert.FromBase64String(str), key));
	}
}
