// Stand-in for the platform's string encryption (TORREBEX.WPF.Core.EncryptHelper), used for the
// saved quote-server user and password: AES with a key of this stand-in's own and a fresh IV per
// string, written as Base64 (IV first).
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace TORREBEX.WPF.Core
{
    public partial class EncryptHelper
    {
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("TORREBEX.WPF.Core.EncryptHelper"));

        public static EncryptHelper Instance { get; } = new EncryptHelper();

        public string EncryptString(string text)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
            }
        }

        public string DecryptString(string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                aes.IV = data.Take(16).ToArray();
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16));
            }
        }
    }
}
