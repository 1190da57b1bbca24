using System;
using System.Security.Cryptography;
using System.Text;

namespace SecurityLic
{
	/// <summary>
	/// AES encryption keyed by a string: the registration file's own format. The output is Base64
	/// of a fresh IV followed by the cipher text.
	/// </summary>
	public class Security
	{
		private readonly byte[] key;

		public Security(string key)
		{
			using (SHA256 sha = SHA256.Create())
			{
				this.key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
			}
		}

		public string EncryptData(string text)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				byte[] plain = Encoding.UTF8.GetBytes(text);
				byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
				byte[] data = new byte[aes.IV.Length + cipher.Length];
				aes.IV.CopyTo(data, 0);
				cipher.CopyTo(data, aes.IV.Length);
				return Convert.ToBase64String(data);
			}
		}

		public string DecryptData(string text)
		{
			byte[] data = Convert.FromBase64String(text);
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				byte[] iv = new byte[aes.BlockSize / 8];
				Array.Copy(data, iv, iv.Length);
				aes.IV = iv;
				byte[] plain = aes.CreateDecryptor().TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
				return Encoding.UTF8.GetString(plain);
			}
		}
	}
}
