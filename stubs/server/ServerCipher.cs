// Stand-in for the game's server (not rebuilt; a plain stand-in that lets the client run): the text
// layout the client's ConnectMng, CipherAES and PackFileUtil read and write. 9 dummy characters, a
// 32-character IV, 7 dummy characters, then Base64 of Rijndael (256-bit block and key, CBC, zero
// padding) with the UTF-8 bytes of the key and of the IV.
using System;
using System.Security.Cryptography;
using System.Text;

namespace GameServerStub
{
	static class ServerCipher
	{
		const string CHARS = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789/+=";
		const int TOP = 9;
		const int IV = 32;
		const int LAST = 7;
		static readonly Random rnd = new Random();

		public static string encrypt(byte[] data, string key)
		{
			string head = random(TOP + IV + LAST);
			using (ICryptoTransform enc = create().CreateEncryptor(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(head.Substring(TOP, IV)))) {
				return head + Convert.ToBase64String(enc.TransformFinalBlock(data, 0, data.Length));
			}
		}

		public static string decrypt(string text, string key)
		{
			byte[] data = Convert.FromBase64String(text.Substring(TOP + IV + LAST));
			using (ICryptoTransform dec = create().CreateDecryptor(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(text.Substring(TOP, IV)))) {
				return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 0, data.Length)).TrimEnd('\0');
			}
		}

		static RijndaelManaged create()
		{
			RijndaelManaged r = new RijndaelManaged();
			r.Padding = PaddingMode.Zeros;
			r.Mode = CipherMode.CBC;
			r.KeySize = 256;
			r.BlockSize = 256;
			return r;
		}

		static string random(int length)
		{
			StringBuilder sb = new StringBuilder();
			lock (rnd) {
				for (int i = 0; i < length; i++) {
					sb.Append(CHARS[rnd.Next(CHARS.Length)]);
				}
			}
			return sb.ToString();
		}
	}
}
