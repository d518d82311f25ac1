// Stands in for the Anti-Cheat Toolkit's ObscuredInt: an int kept masked in memory, behaving as the plain int it wraps.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
	{
		static int s_nextKey = Environment.TickCount;

		int m_cryptoKey;
		/// <summary>
		/// The toolkit's ObscuredInt also keeps a plain decoy copy and reports a mismatch to
		/// ObscuredCheatingDetector; this stub keeps none and detects nothing.
		/// </summary>
		int m_hiddenValue;

		ObscuredInt(int value)
		{
			m_cryptoKey = NextKey();
			m_hiddenValue = value ^ m_cryptoKey;
		}

		static int NextKey()
		{
			int key = System.Threading.Interlocked.Add(ref s_nextKey, 0x2F6B) * 0x343FD;
			return key == 0 ? 444444 : key;
		}

		int Value { get { return m_hiddenValue ^ m_cryptoKey; } }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.Value; }

		public static ObscuredInt operator ++(ObscuredInt input) { return new ObscuredInt(input.Value + 1); }
		public static ObscuredInt operator --(ObscuredInt input) { return new ObscuredInt(input.Value - 1); }

		public override string ToString() { return Value.ToString(); }
		public string ToString(string format) { return Value.ToString(format); }

		public override bool Equals(object obj)
		{
			return obj is ObscuredInt other && Equals(other);
		}

		public bool Equals(ObscuredInt other) { return Value == other.Value; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public int CompareTo(ObscuredInt other) { return Value.CompareTo(other.Value); }
	}
}
