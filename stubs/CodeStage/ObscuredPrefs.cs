// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes), written
// for this project's host from the game's callers: only the crypto key and the EncryptKey /
// DecryptKey pair that LocalBase uses for save-file names and contents.
using System;
using System.Text;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        private const string DefaultCryptoKey = "StandInCryptoKey";
        private static string cryptoKey = DefaultCryptoKey;

        /// <summary>Sets the key used by EncryptKey/DecryptKey; null or empty keeps the default key.</summary>
        public static void SetNewCryptoKey(string newKey)
        {
            cryptoKey = string.IsNullOrEmpty(newKey) ? DefaultCryptoKey : newKey;
        }

        /// <summary>
        /// UTF-8 bytes XORed with the key's UTF-8 bytes, written as URL-safe Base64 without padding
        /// (letters, digits, '-' and '_' only), so the result is usable as a file name.
        /// </summary>
        public static string EncryptKey(string key)
        {
            if (key == null)
                return null;
            byte[] data = Xor(Encoding.UTF8.GetBytes(key));
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>The inverse of EncryptKey: DecryptKey(EncryptKey(s)) == s. Surrounding white space is ignored.</summary>
        public static string DecryptKey(string key)
        {
            if (key == null)
                return null;
            string b64 = key.Trim().Replace('-', '+').Replace('_', '/');
            switch (b64.Length % 4)
            {
                case 2: b64 += "=="; break;
                case 3: b64 += "="; break;
                case 1: throw new FormatException("ObscuredPrefs.DecryptKey: not an encrypted text");
            }
            byte[] data;
            try
            {
                data = Convert.FromBase64String(b64);
            }
            catch (FormatException)
            {
                throw new FormatException("ObscuredPrefs.DecryptKey: not an encrypted text");
            }
            return Encoding.UTF8.GetString(Xor(data));
        }

        private static byte[] Xor(byte[] data)
        {
            byte[] k = Encoding.UTF8.GetBytes(cryptoKey);
            for (int i = 0; i < data.Length; i++)
                data[i] = (byte)(data[i] ^ k[i % k.Length]);
            return data;
        }
    }
}
