// Stands in for SecureTypeForUnity (SecureInt, SecureFloat, ISecureTypeWrapper): anti-cheat value types.
// A value is kept masked with a per-instance key, beside a check copy masked with another key. Reading it
// compares the two; when they differ (the memory was tampered with), ISecureTypeWrapper.SecureTypeHackEvent
// is raised, once per tampered instance, and the masked value is returned.
using System;

namespace SecureTypeForUnity
{
    public abstract class ISecureTypeWrapper
    {
        public static event Action SecureTypeHackEvent;

        static readonly Random sRandom = new Random();
        static readonly int sCheckKey = NewKey();

        readonly int mKey = NewKey();
        int mMasked;
        int mCheck;
        bool mReported;

        static int NewKey()
        {
            lock (sRandom)
            {
                return sRandom.Next(int.MinValue, int.MaxValue);
            }
        }

        protected void StoreBits(int bits)
        {
            mMasked = bits ^ mKey;
            mCheck = bits ^ sCheckKey;
        }

        protected int ReadBits()
        {
            int bits = mMasked ^ mKey;
            if (bits != (mCheck ^ sCheckKey) && !mReported)
            {
                mReported = true;
                SecureTypeHackEvent?.Invoke();
            }
            return bits;
        }
    }

    public class SecureInt : ISecureTypeWrapper
    {
        public SecureInt() : this(0) { }

        public SecureInt(int value)
        {
            StoreBits(value);
        }

        public static implicit operator int(SecureInt value) { return value.ReadBits(); }
        public static implicit operator SecureInt(int value) { return new SecureInt(value); }
        public static SecureInt operator ++(SecureInt value) { return new SecureInt(value.ReadBits() + 1); }
        public static SecureInt operator --(SecureInt value) { return new SecureInt(value.ReadBits() - 1); }

        public override string ToString() { return ReadBits().ToString(); }
    }

    public class SecureFloat : ISecureTypeWrapper
    {
        public SecureFloat() : this(0f) { }

        public SecureFloat(float value)
        {
            StoreBits(BitConverter.SingleToInt32Bits(value));
        }

        public static implicit operator float(SecureFloat value) { return BitConverter.Int32BitsToSingle(value.ReadBits()); }
        public static implicit operator SecureFloat(float value) { return new SecureFloat(value); }

        public override string ToString() { return ((float)this).ToString(); }
    }
}
