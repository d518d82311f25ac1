using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GalleTec
{
	/// <summary>
	/// Reading server values, logging, named countdown timers and Unix timestamps.
	/// </summary>
	public static class Utilities
	{
		static Dictionary<string, DateTime> m_Timers = new Dictionary<string, DateTime>();

		#region Values
		/// <summary>
		/// A value read from JSON (number, string or bool) as int; defaultValue when it is missing or not a number.
		/// </summary>
		public static int LoadInt(object value, int defaultValue = 0)
		{
			double result;
			if (TryNumber(value, out result))
				return (int)result;
			return defaultValue;
		}

		public static float LoadFloat(object value, float defaultValue = 0f)
		{
			double result;
			if (TryNumber(value, out result))
				return (float)result;
			return defaultValue;
		}

		public static double LoadDouble(object value, double defaultValue = 0d)
		{
			double result;
			if (TryNumber(value, out result))
				return result;
			return defaultValue;
		}

		public static string LoadString(object value, string defaultValue = "")
		{
			if (value == null)
				return defaultValue;
			if (value is IFormattable)
				return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
			return value.ToString();
		}

		public static bool LoadBool(object value, bool defaultValue = false)
		{
			if (value is bool)
				return (bool)value;

			bool result;
			if (value is string && bool.TryParse((string)value, out result))
				return result;

			double number;
			if (TryNumber(value, out number))
				return number != 0d;
			return defaultValue;
		}

		static bool TryNumber(object value, out double result)
		{
			result = 0d;
			if (value == null)
				return false;
			if (value is bool)
			{
				result = (bool)value ? 1d : 0d;
				return true;
			}
			if (value is string)
				return double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
			if (value is IConvertible)
			{
				try
				{
					result = Convert.ToDouble(value, CultureInfo.InvariantCulture);
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			}
			return false;
		}
		#endregion

		#region Log
		public static void DebugLog(object message)
		{
			Debug.Log(message);
		}
		#endregion

		#region Timers
		/// <summary>
		/// Starts (or restarts) the named countdown of the given seconds.
		/// </summary>
		public static void ScheduleTimer(string name, double seconds)
		{
			m_Timers[name] = DateTime.UtcNow.AddSeconds(seconds);
		}

		/// <summary>
		/// Seconds left on the named countdown (negative once it has run out), or -1 when no such timer was scheduled.
		/// </summary>
		public static double GetTimerInterval(string name)
		{
			DateTime end;
			if (!m_Timers.TryGetValue(name, out end))
				return -1d;
			return (end - DateTime.UtcNow).TotalSeconds;
		}
		#endregion

		#region Timestamps
		/// <summary>
		/// Seconds since 1970-01-01 UTC.
		/// </summary>
		public static long GetTimestamp(DateTime time)
		{
			return (long)(time.ToUniversalTime() - DateTime.UnixEpoch).TotalSeconds;
		}

		public static long GetUtcTimestamp()
		{
			return GetTimestamp(DateTime.UtcNow);
		}

		/// <summary>
		/// The local time of a timestamp made by GetTimestamp.
		/// </summary>
		public static DateTime ReturnTimestamp(long timestamp)
		{
			return DateTime.UnixEpoch.AddSeconds(timestamp).ToLocalTime();
		}
		#endregion
	}
}
