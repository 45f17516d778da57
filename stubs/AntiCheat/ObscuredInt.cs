// Stand-in for Anti-Cheat Toolkit's ObscuredInt and ObscuredLong: the value is kept XOR-ed with a random key of its own (default reads 0).
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        // System.Random, so that the game's seeded UnityEngine.Random sequence is left alone.
        internal static readonly System.Random keys = new System.Random();
        int key, hidden;

        public static implicit operator ObscuredInt(int value)
        {
            int k = keys.Next();
            return new ObscuredInt { key = k, hidden = value ^ k };
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.hidden ^ value.key;
        }

        public string ToString(string format)
        {
            return ((int)this).ToString(format);
        }
    }

    public struct ObscuredLong
    {
        long key, hidden;

        public static implicit operator ObscuredLong(long value)
        {
            long k = ObscuredInt.keys.NextInt64();
            return new ObscuredLong { key = k, hidden = value ^ k };
        }

        public static implicit operator long(ObscuredLong value)
        {
            return value.hidden ^ value.key;
        }
    }
}
