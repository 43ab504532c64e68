namespace VelleNix
{
    using System;

    /// <summary>
    /// A class used to compute hashes of strings.
    /// FxCop insisted the original implementation that used the .NET String.GetHashCode()
    /// method was insufficient and required its own implementation.
    /// </summary>
    /// <remarks>
    /// (string).GetHashCode() - description from Microsoft:
    /// "Provides a suitable hash code for all possible values of a four byte signed integer type"
    /// </remarks>
    sealed class StringHasher
    {
        /// <summary>
        /// Computes the hash of a string.
        /// </summary>
        /// <param name="str">The string that is being parsed to output a hash.</param>
        /// <returns>The hash of the string, or 0 if the string is null.</returns>
        internal static UInt32 ComputeStringHash(string str)
        {
            // Null returns 0. Any other string starts from the 32-bit FNV-1a offset basis and
            // folds in each character.
            UInt32 hash = 0;

            if (str != null)
            {
                hash = 2166136261;

                for (int i = 0; i < str.Length; ++i)
                {
                    // FNV-1a order: XOR the UTF-16 code unit first, then multiply by the FNV
                    // prime. This relies on unchecked wrap-around modulo 2^32; a checked build
                    // would throw OverflowException.
                    hash = (str[i] ^ hash) * 16777619;
                }
            }

            return hash;
        }
    }
}
