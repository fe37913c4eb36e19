/*
 * A Mersenne Twister (MT19937) generator that replaces System.Random's internals. Every public
 * draw goes through NextDouble, which divides one tempered 32-bit output of GenerateUInt32 by
 * 2^32. The 624-word state _mt and the index _mti are shared by all draws. init fills the state
 * from a seed and leaves _mti at 624, so the first draw regenerates every word. The same seed
 * always yields the same sequence.
 */
using System;

namespace BattleCore.Common
{
    public class MTRandom : System.Random
    {
        // period parameters
        const int N = 624;
        const int M = 397;
        const uint MatrixA = 0x9908b0df;   // constant vector a
        const uint UpperMask = 0x80000000; // most significant w-r bits
        const uint LowerMask = 0x7fffffff; // least significant r bits

        // mag01[x] = x * MatrixA  for x=0,1
        static readonly uint[] _mag01 = new uint[] { 0x0, MatrixA };

        short _mti;
        readonly uint[] _mt = new uint[N];

        public MTRandom(int seed)
        {
            init((uint)seed);
        }

        /// <summary>
        /// Seeds from the low 32 bits of the current clock ticks, so sequences differ between runs.
        /// </summary>
        public MTRandom()
        {
            init((uint)(DateTime.Now.Ticks & 0xFFFFFFFF));
        }

        void init(uint seed)
        {
            _mt[0] = seed & 0xffffffff;
            _mti = 1;
            for (; _mti < N; _mti++)
            {
                _mt[_mti] = (1812433253 * (_mt[_mti - 1] ^ (_mt[_mti - 1] >> 30)) + (uint)_mti);
                _mt[_mti] &= 0xffffffff;
            }
        }

        public override int Next()
        {
            return Next(Int32.MaxValue);
        }

        /// <summary>
        /// Negative bounds use their absolute value, and bounds of 0 or 1 give 0. Otherwise the
        /// result lies in [0, maxValue). For example, a raw output of 2147483648 gives 0.5, so
        /// Next(10) returns 5.
        /// </summary>
        public override int Next(int maxValue)
        {
            if (maxValue < 0)
            {
                return Next(-maxValue);
            }
            else if (maxValue <= 1)
                return 0;
            else
            {
                return (int)(NextDouble() * maxValue);
            }
        }

        public override int Next(int minValue, int maxValue)
        {
            // Reversed bounds are swapped, so Next(10, 3) acts as Next(3, 10). That is 3 plus
            // Next(7), which gives a value from 3 to 9.
            if (maxValue < minValue)
            {
                int tmp = minValue;
                minValue = maxValue;
                maxValue = tmp;
            }
            if (maxValue == minValue)
                return minValue;
            else
                return Next(maxValue - minValue) + minValue;
        }

        public override void NextBytes(byte[] buffer)
        {
            if (buffer == null)
            {
                throw new System.ArgumentNullException();
            }

            int len = buffer.Length;
            for (int i = 0; i < len; i++)
            {
                buffer[i] = (byte)Next(256);
            }
        }

        public override double NextDouble()
        {
            double i = (double)0xffffffff;

            return ((double)GenerateUInt32() / (i + 1));
        }

        /// <summary>
        /// Routing Sample here makes base Random members that rely on Sample draw from this
        /// generator too.
        /// </summary>
        protected override double Sample()
        {
            return this.NextDouble();
        }
        protected uint GenerateUInt32()
        {
            uint y;
            // Once all 624 words are used, the whole state is regenerated. The second loop and the
            // last word wrap around to the start of the array.
            if (_mti >= N)
            {
                // generate N words at one time
                short kk = 0;

                for (; kk < N - M; kk++)
                {
                    y = (_mt[kk] & UpperMask) | (_mt[kk + 1] & LowerMask);
                    _mt[kk] = _mt[kk + M] ^ (y >> 1) ^ _mag01[y & 0x1];
                }

                for (; kk < N - 1; kk++)
                {
                    y = (_mt[kk] & UpperMask) | (_mt[kk + 1] & LowerMask);
                    _mt[kk] = _mt[kk + (M - N)] ^ (y >> 1) ^ _mag01[y & 0x1];
                }

                y = (_mt[N - 1] & UpperMask) | (_mt[0] & LowerMask);
                _mt[N - 1] = _mt[M - 1] ^ (y >> 1) ^ _mag01[y & 0x1];

                _mti = 0;
            }

            y = _mt[_mti++];
            y ^= (y >> 11);
            y ^= ((y << 7) & 0x9d2c5680);
            y ^= ((y << 15) & 0xefc60000);
            y ^= (y >> 18);

            return (uint)y;
        }
    }
}
