using System.Linq;
using System.Security.Cryptography;

namespace LORRIRIA.Security.Legacy
{
    /// <summary>Checks the hashes legacy files keep after each section (MD5, SHA-1 or SHA-256, told apart by length).</summary>
    internal sealed class Cryptography
    {
        public bool VerifyHash(byte[] data, byte[] hash)
        {
            // The hash length picks the algorithm: 16 bytes MD5, 20 SHA-1, 32 SHA-256. Any other
            // length fails verification instead of throwing.
            HashAlgorithm algorithm = hash.Length == 16 ? MD5.Create() : hash.Length == 20 ? SHA1.Create() : hash.Length == 32 ? (HashAlgorithm)SHA256.Create() : null;
            if (algorithm == null)
                return false;
            using (algorithm)
                return algorithm.ComputeHash(data).SequenceEqual(hash);
        }
    }
}
