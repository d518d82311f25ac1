// Stands in for the Anti-Cheat Toolkit's ObscuredFloat: a float kept masked in memory (as ACTkByte4), behaving as the plain float it wraps.
using System;
using CodeStage.AntiCheat.Common;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
	{
		static int s_nextKey = Environment.TickCount;

		int m_cryptoKey;
		/// <summary>
		/// Unlike the toolkit's ObscuredFloat, this stub keeps no plain decoy copy beside the
		/// masked value, so tampering is never detected or reported to ObscuredCheatingDetector.
		/// </summary>
		ACTkByte4 m_hiddenValue;

		ObscuredFloat(float value)
		{
			m_cryptoKey = NextKey();
			m_hiddenValue = Encrypt(value, m_cryptoKey);
		}

		static int NextKey()
		{
			int key = System.Threading.Interlocked.Add(ref s_nextKey, 0x2F6B) * 0x343FD;
			return key == 0 ? 230887 : key;
		}

		static ACTkByte4 Encrypt(float value, int key)
		{
			int bits = BitConverter.SingleToInt32Bits(value) ^ key;
			ACTkByte4 result;
			result.b1 = (byte)bits;
			result.b2 = (byte)(bits >> 8);
			result.b3 = (byte)(bits >> 16);
			result.b4 = (byte)(bits >> 24);
			return result;
		}

		float Value
		{
			get
			{
				int bits = m_hiddenValue.b1 | (m_hiddenValue.b2 << 8) | (m_hiddenValue.b3 << 16) | (m_hiddenValue.b4 << 24);
				return BitConverter.Int32BitsToSingle(bits ^ m_cryptoKey);
			}
		}

		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat value) { return value.Value; }

		public override string ToString() { return Value.ToString(); }
		public string ToString(string format) { return Value.ToString(format); }

		public override bool Equals(object obj)
		{
			return obj is ObscuredFloat other && Equals(other);
		}

		public bool Equals(ObscuredFloat other) { return Value.Equals(other.Value); }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public int CompareTo(ObscuredFloat other) { return Value.CompareTo(other.Value); }
	}
}
