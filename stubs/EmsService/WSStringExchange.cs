// Stand-in for EMS's string-exchange web service (WSStringExchange.asmx), which cannot be had here.
// Served by this host as /stubs/WSStringExchange.asmx; it really encrypts and decrypts a string (AES, key of its own).
namespace Stubs.EmsService
{
	using System;
	using System.Security.Cryptography;
	using System.Text;
	using System.Web.Services;

	[WebService(Namespace="http://tempuri.org/")]
	public class WSStringExchange : WebService
	{
		static readonly byte[] Key = new SHA256Managed().ComputeHash(Encoding.UTF8.GetBytes("EMS string exchange stand-in"));

		[WebMethod]
		public string Encrypt(string data)
		{
			return Convert.ToBase64String(Transform(Encoding.UTF8.GetBytes(data), true));
		}

		[WebMethod]
		public string Decrypt(string data)
		{
			return Encoding.UTF8.GetString(Transform(Convert.FromBase64String(data), false));
		}

		static byte[] Transform(byte[] input, bool encrypt)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = Key;
				aes.IV = new byte[16];
				ICryptoTransform t = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor();
				return t.TransformFinalBlock(input, 0, input.Length);
			}
		}
	}
}
