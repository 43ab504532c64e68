using System;
using System.Web;

using System.Security.Cryptography;

namespace PRIRONOR.Cloud.Common.DB {
    public class PasswordHash {

        #region Constants

        #region "PBKDF2"
        private const int SALT_BYTE_SIZE = 24;
        private const int HASH_BYTE_SIZE = 24;
        private const int PBKDF2_ITERATIONS = 100000;
        #endregion

        private const string FIELD_DELIM = ":";

        #endregion

        # region "PBKDF2"

        /// <summary>
        ///  Creates a one way hash with randomised salt.
        /// </summary>
        /// <param name="password">Password to be hashed</param>
        /// <returns>delimited string with an iteration count, salt and hash</returns>
        public static string CreateHash(string password) {
            // Generate a random salt
            RNGCryptoServiceProvider csprng = new RNGCryptoServiceProvider();
            byte[] salt = new byte[SALT_BYTE_SIZE];
            csprng.GetBytes(salt);

            // hash the password and encode the parameters
            byte[] hash = _PBKDF2(password, salt, PBKDF2_ITERATIONS, HASH_BYTE_SIZE);
            return PBKDF2_ITERATIONS + FIELD_DELIM + Convert.ToBase64String(salt) + FIELD_DELIM + Convert.ToBase64String(hash);
        }

        /// <summary>
        /// Validates that password matches the one time hash
        /// </summary>
        /// <param name="password">plain text of the password</param>
        /// <param name="correctHash">Hashed password to be compared to</param>
        /// <returns>true if the hash of the entered password matches the previously hashed password</returns>
        public static bool ValidatePassword(string password, string correctHash) {
            bool validateResult = false;
            try {
            // extract the three fields in the correct hash string
            String[] split = correctHash.Split(FIELD_DELIM.ToCharArray());
            
            int iterations = int.Parse(split[0]);
            byte[] salt = Convert.FromBase64String(split[1]);
            byte[] hash = Convert.FromBase64String(split[2]);

            // Hash the new password using the salt and iterations in the correct hash string
            byte[] testHash = _PBKDF2(password, salt, iterations, hash.Length);
            // Check whether hashes are equal
            validateResult = _slowEquals(hash, testHash);
            }
            catch { }
            return validateResult;
        }

        /// <summary>
        /// Compares two byte arrays in length-constant time
        /// </summary>
        /// <param name="a">A byte string</param>
        /// <param name="b">A byte string</param>
        /// <returns>
        /// True if the byte strings are the same,
        /// else false.
        /// </returns>
        private static bool _slowEquals(byte[] a, byte[] b) {
            // bit comparison of the two hash strings and xor the differences
            UInt32 diff = (UInt32)(a.Length ^ b.Length);
            for (int i = 0; i < a.Length && i < b.Length; i++) {
                diff |= (UInt32)(a[i] ^ b[i]);
            }
            return diff == 0;
        }

        /// <summary>
        /// generate the derived key as defined in [rfc2898].
        /// </summary>
        private static byte[] _PBKDF2(string password, byte[] salt, int iterations, int outputBytes) {
            Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(password, salt);
            pbkdf2.IterationCount = iterations;
            return pbkdf2.GetBytes(outputBytes);
        }
        #endregion
    }
}
