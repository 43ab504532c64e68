using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace PRIRONOR.Cloud.Common
{
    /// <summary>
    /// Strings go through ASCII, TripleDES in ECB mode with a key derived from _KEY, then Base64
    /// via HttpRequestArgs.Base64.
    /// </summary>
    public class Cryptor
    {
        /// <summary>
        /// Our de facto key.
        /// </summary>
        private static string _KEY = "<ENCRYPTION_KEY>";  //Must be >=8 characters.

        /// <summary>
        /// Our universal serparator: when we encrypt multiple bits of data as an array, we return
        /// a character delimited text blob as the "array". As you might suspect, our separator is
        /// the tab character.
        /// </summary>
        public static string _SEP = "\t";

        /// <summary>
        /// MD5 yields 16 bytes, which TripleDES takes as a two-part key; it is recomputed on every
        /// call.
        /// </summary>
        private static byte[] _getKeyHash()
        {
            using (MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider())
            {
                return hashmd5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(_KEY));
            }
        }

        /// <summary>
        /// Provides a random string of 12 characters
        /// </summary>
        public static string Randstr()
        {
            string chars = "abcdefghijklmnopqrstuvwxyz";
            chars += chars.ToUpper();
            chars += "!@#$%^&*()_-+=[{]};:<>|./?";
            string R = "";
            // Picks from 78 characters (26 lower, 26 upper, 26 symbols).
            while (R.Length < 12) { int rLen = _nextIndex(chars.Length); R += chars[rLen]; }
            return R;
        }

        /// <summary>
        /// Encode multiple strings into a single long string-encrypted value.
        /// </summary>
        public static string EncryptMulti(params string[] args)
        {
            // An argument that contains a tab will come back as extra tokens from DecryptMulti.
            return Encrypt(string.Join(_SEP, args));
        }

        /// <summary>
        /// Encode a single string
        /// </summary>
        public static string Encrypt(string strToEncrypt)
        {
            using (TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider())
            {
                tdes.Key = _getKeyHash();
                tdes.Mode = CipherMode.ECB;

                // Characters outside ASCII become '?', so Decrypt cannot return them.
                byte[] toEncryptArray = Encoding.ASCII.GetBytes(strToEncrypt);

                return HttpRequestArgs.Base64.Encode(
                    tdes.CreateEncryptor().TransformFinalBlock(toEncryptArray, 0,
                                                               toEncryptArray.Length));
            }
        }

        public static string[] DecryptMulti(string strEncrypted)
        {
            string[] toks = new string[0];
            // Null or empty input gives an empty array; a failed Decrypt gives a one-element array
            // holding "".
            if (!ExtensionMethods.IsNullOrEmpty(strEncrypted))
            {
                string temp = Decrypt(strEncrypted);
                toks = temp.Split(_SEP[0]);
            }
            return toks;
        }

        /// <summary>
        /// The sibling function to Encypt
        /// </summary>
        public static string Decrypt(string strEncrypted)
        {
            string result = "";
            // Any failure, such as bad Base64 or padding, returns "" instead of throwing.
            try
            {
                byte[] toEncryptArray = HttpRequestArgs.Base64.Decode(strEncrypted);

                using (TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider())
                {
                    tdes.Key = _getKeyHash();
                    tdes.Mode = CipherMode.ECB;

                    result = Encoding.ASCII.GetString(tdes.CreateDecryptor().TransformFinalBlock(
                                             toEncryptArray, 0, toEncryptArray.Length));
                }
            }
            catch (Exception)
            {
                result = ""; // For clarity ...
            }

            return result;
        }

        private static int _nextIndex(int max)
        {
            byte[] buf = new byte[4];
            _rng.GetBytes(buf);
            // max must be positive; zero throws DivideByZeroException.
            return (int)(BitConverter.ToUInt32(buf, 0) % (uint)max);
        }

        private static RandomNumberGenerator _rng = RandomNumberGenerator.Create();
    }
}
