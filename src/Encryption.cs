/*
 * Hashing for the leaderboard key: SHA-256 of the UTF-8 text, as lowercase hex.
 */
using System.Security.Cryptography;
using System.Text;

public class Encryption {

	public static string Sha256(string text) {
		byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(text));
		StringBuilder hex = new StringBuilder();
		foreach (byte b in hash) hex.Append(b.ToString("x2"));
		return hex.ToString();
	}
}
