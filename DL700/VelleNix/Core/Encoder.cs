/*
 * Sha runs a block compression over a byte array and checks the result against a given hash. Tea
 * scrambles a byte buffer in place with a generator seeded from the key. In Sha, CreatePaddedArray
 * packs and pads the input into 16-word blocks. VerifyHash expands each block into a 64-word
 * schedule, folds it into the eight-word state H, and compares the result. It then resets H
 * through Initialize, so the instance can be reused.
 */
using System;
using System.Linq;
using System.Text;

namespace VelleNix.Core
{
    internal sealed class Sha
    {
        uint[] K =
        {
            0x428a2f98, 0x71374491, 0xb5c0fbcf, 0xe9b5dba5, 0x3956c25b, 0x59f111f1, 0x923f82a4, 0xab1c5ed5,
            0xd807aa98, 0x12835b01, 0x243185be, 0x550c7dc3, 0x72be5d74, 0x80deb1fe, 0x9bdc06a7, 0xc19bf174,
            0xe49b69c1, 0xefbe4786, 0x0fc19dc6, 0x240ca1cc, 0x2de92c6f, 0x4a7484aa, 0x5cb0a9dc, 0x76f988da,
            0x983e5152, 0xa831c66d, 0xb00327c8, 0xbf597fc7, 0xc6e00bf3, 0xd5a79147, 0x06ca6351, 0x14292967,
            0x27b70a85, 0x2e1b2138, 0x4d2c6dfc, 0x53380d13, 0x650a7354, 0x766a0abb, 0x81c2c92e, 0x92722c85,
            0xa2bfe8a1, 0xa81a664b, 0xc24b8b70, 0xc76c51a3, 0xd192e819, 0xd6990624, 0xf40e3585, 0x106aa070,
            0x19a4c116, 0x1e376c08, 0x2748774c, 0x34b0bcb5, 0x391c0cb3, 0x4ed8aa4a, 0x5b9cca4f, 0x682e6ff3,
            0x748f82ee, 0x78a5636f, 0x84c87814, 0x8cc70208, 0x90befffa, 0xa4506ceb, 0xbef9a3f7, 0xc67178f2
        };
        /// <summary>
        /// The running eight-word state. Each block's result is added into it, so it must hold the
        /// initial words when a verification starts.
        /// </summary>
        uint[] H;
        public Sha()
        {
            Initialize();
        }

        /// <summary>
        /// Initialize to default values
        /// </summary>
        public void Initialize()
        {
            H = new uint[] {
                0x6a09e667,
                0xbb67ae85,
                0x3c6ef372,
                0xa54ff53a,
                0x510e527f,
                0x9b05688c,
                0x1f83d9ab,
                0x5be0cd19
            };
        }

        public bool VerifyHash(byte[] b, byte[] hash)
        {
            int ix;
            uint a, c, d, e, f, g, h, t1, t2;
            var M = CreatePaddedArray(b);
            var W = new uint[64];
            // The hash is read as little-endian words, and trailing bytes beyond a multiple of 4
            // are ignored. SequenceEqual also compares lengths, so only a hash of 32 to 35 bytes
            // (N = 8) can match.
            var N = hash.Length / 4;
            uint[] values1 = new uint[N];

            using (System.IO.BinaryReader sr = new System.IO.BinaryReader(new System.IO.MemoryStream(hash), Encoding.ASCII))
            {

                // Build data structure from hash array 
                for (ix = 0; ix < N; ix++)
                    values1[ix] = sr.ReadUInt32();
            }

            for (int mIx = 0; mIx < M.Length; mIx += 16)
            {
                // Iterate through the 512 bit (16 * 32 bit) chunks

                a = H[0];
                c = H[1];
                d = H[2];
                e = H[3];
                f = H[4];
                g = H[5];
                h = H[6];
                t1 = H[7];

                //First 16 words directly from the msg
                for (ix = 0; ix < 16; ix++)
                    W[ix] = M[mIx + ix];

                // The rest use Sigma functions
                for (; ix < 64; ix++)
                    W[ix] = LSigma1(W[ix - 2]) + W[ix - 7] + LSigma0(W[ix - 15]) + W[ix - 16];

                for (ix = 0; ix < 64; ix++)
                {
                    t2 = t1 + USigma1(f) + Ch(f, g, h) + K[ix] + W[ix];
                    var t3 = USigma0(a) + Maj(a, c, d);
                    t1 = h;
                    h = g;
                    g = f;
                    f = e + t2;
                    e = d;
                    d = c;
                    c = a;
                    a = t2 + t3;

                }


                H[0] += a;
                H[1] += c;
                H[2] += d;
                H[3] += e;
                H[4] += f;
                H[5] += g;
                H[6] += h;
                H[7] += t1;
            }
            // For Later Compare
            var z = new uint[8];
            // The expected words are the final state words, each increased by its index. So z[0]
            // equals H[0] and z[7] is H[7] plus 7.
            for (uint i = 0; i < 8; i++)
                z[i] = H[i] + i;

            // Resetting the state makes the next call start from the initial words; without this,
            // a second verification would continue from this one.
            Initialize();

            return values1.SequenceEqual(z);
        }

        /// <summary>
        /// Convert a byte array to 32 bit int array and pad it to a multiple of 512 bits.
        /// </summary>
        private uint[] CreatePaddedArray(byte[] b)
        {
            //Split the file into 16 int chunks 
            int idx1, idx2;

            var len = b.Length;
            // Makes room for the data, the 0x80 marker and a 64-bit length, rounded up to whole
            // 16-word blocks. For example, 3 bytes give ((3 + 8) / 64 + 1) * 16 = 16 words, and 56
            // bytes give 32.
            var numElements = ((len + 8) / 64 + 1) * 16;
            var numArray = new uint[numElements];

            for (int i = 0; i < len; i++)
            {
                idx1 = i / 4;
                // Bytes are packed most significant first: byte 0 fills bits 24 to 31 of word 0,
                // and byte 3 fills bits 0 to 7.
                idx2 = 3 - i % 4;
                numArray[idx1] |= ((uint)b[i]) << idx2 * 8;
            }

            // Padding
            idx1 = len / 4;
            // The marker lands right after the last data byte; for 3 bytes it sits in the low byte
            // of word 0.
            idx2 = 3 - len % 4;
            numArray[idx1] |= 0x80u << idx2 * 8;

            // Separate the length into 2 ints (64 bits) by bit shifting
            numArray[numElements - 2] = (uint)len >> 29;
            // The last two words hold the bit length, len times 8, split into a high and a low
            // half. With 3 bytes, the last word is 24 and the one before it is 0.
            numArray[numElements - 1] = (uint)(len << 3);

            return numArray;
        }


        private uint LSigma0(uint x)
        {
            return RotateRight(x, 7) ^ RotateRight(x, 18) ^ (x >> 3);
        }

        private uint LSigma1(uint x)
        {
            return RotateRight(x, 17) ^ RotateRight(x, 19) ^ (x >> 10);
        }

        private uint USigma0(uint x)
        {
            return RotateRight(x, 2) ^ RotateRight(x, 13) ^ RotateRight(x, 22);
        }

        private uint USigma1(uint x)
        {
            return RotateRight(x, 6) ^ RotateRight(x, 11) ^ RotateRight(x, 25);
        }

        private uint Ch(uint x, uint y, uint z)
        {
            // For each bit, Ch takes y where x has a 1 and z where x has a 0.
            return (x & y) ^ (~x & z);
        }

        private uint Maj(uint x, uint y, uint z)
        {
            // Each result bit takes the value held by at least two of the three inputs.
            return (x & y) ^ (x & z) ^ (y & z);
        }

        private uint RotateRight(uint x, int n)
        {
            n &= ((1 << 5) - 1);
            return (x >> n) | (x << (32 - n));
        }


    }

    internal static class Tea
    {
        public static byte[] Encrypt(byte[] key, byte[] bData)
        {
            // The key needs at least three bytes. The state starts from key bytes 0 and 2 taken as
            // a 16-bit number, plus 8 times the length term. z starts as that length term, (len +
            // 11) XOR (key[1] + 7) kept to 8 bits; for a 5-byte buffer that is 16 XOR (key[1] +
            // 7).
            uint y = (uint)(((key[0] | (key[2] << 8))) + (((uint)(((bData.Length + 11) ^ (key[1] + 7))) & (0xFF))) * (1 << 3));
            uint z = (uint)(((bData.Length + 11) ^ (key[1] + 7)) & (0xFF));

            ushort r = 0;
            for (int ix = 0; ix < bData.Length; ix++)
            {
                // The generator advances only on even indexes. Its 16 bits r = y >> 16 serve two
                // bytes: the low byte for the even index and, after r >>= 8, the high byte for the
                // next odd index.
                if ((ix & 0x1) == 0)
                {
                    y = (uint)((y * 0x343FD) + 0x269EC3);

                    r = (ushort)(y >> 0x10);
                }
                else
                {
                    r >>= 8;
                }
                ushort val = (byte)r;
                byte z2 = bData[ix];
                // Each output byte mixes the plain byte, key[1], z + 3 and the stream byte, and
                // keeps the low 8 bits.
                bData[ix] = (byte)((z2 ^ key[1]) ^ unchecked((uint)((z + 3))) ^ val);

                // z takes the original byte, not the scrambled one, so each output depends on the
                // input byte before it.
                z = z2;
            }

            // The input array itself is overwritten and returned; an empty array comes back
            // unchanged.
            return bData;
        }
    }
}
