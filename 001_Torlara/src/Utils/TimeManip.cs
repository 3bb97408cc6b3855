using System;
using System.Globalization;

namespace Torlara.Utils {
	/// <summary>
	/// Converts between DateTime and Unix time in milliseconds (UTC), the unit of the server date,
	/// the ad file names and the impressions stamps.
	/// </summary>
	internal static class TimeManip {
		static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Local times are converted to UTC; UTC and unspecified times are taken as UTC.
		/// </summary>
		internal static long ToUnixTime(DateTime time) {
			if(time.Kind == DateTimeKind.Local) {
				time = time.ToUniversalTime();
			}
			return (time.Ticks - epoch.Ticks) / TimeSpan.TicksPerMillisecond;
		}

		internal static DateTime ToHumanTime(long unixMilliseconds) {
			return new DateTime(epoch.Ticks + unixMilliseconds * TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
		}

		/// <summary>
		/// Text that is not a whole number gives the epoch, 1970-01-01 UTC.
		/// </summary>
		internal static DateTime ToHumanTime(string unixMilliseconds) {
			long value;
			long.TryParse(unixMilliseconds, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return ToHumanTime(value);
		}

		/// <summary>
		/// Both ends are inclusive.
		/// </summary>
		internal static bool IsDateInRange(DateTime time, DateTime start, DateTime end) {
			return time >= start && time <= end;
		}
	}
}
