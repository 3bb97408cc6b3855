/*
 * Corrects the device's UTC clock by an offset taken from a server timestamp. Syncing computes the
 * offset, writes it to a local file and marks the clock adjusted. Until then, each GetUTCNow call
 * tries to load the stored offset before adding it to the device time.
 */
using System;
using Torlara.DataAccess;


namespace Torlara.Utils {
	internal class BerkleyTime {

		static long adjustment;
		static bool isAdjusted;

		internal static void SyncWithCorrectTimestamp(string correctTimeStamp) {
			SyncWithCorrectTimeStampAsLong(long.Parse(correctTimeStamp));
		}

		internal static void SyncWithCorrectTimestamp(long correctTimeStamp)  {
			SyncWithCorrectTimeStampAsLong(correctTimeStamp);
		}

		internal static void SyncWithCorrectTimestamp() {
			SyncWithStoredAdjustment();
		}

		private static void SyncWithCorrectTimeStampAsLong(long correctTimeStamp) {
			
			// The offset is in milliseconds, since the log divides it by 1000; a server time 5000
			// ahead of the device gives 5000, logged as 5 seconds.
			adjustment = correctTimeStamp - TimeManip.ToUnixTime(DateTime.UtcNow);

			System.IO.File.WriteAllText(LocalPaths.berkleyPath, adjustment.ToString());

			Console.Log("Adjusted the local clock by " + adjustment / 1000 + " seconds using the server timestamp.");
			isAdjusted = true;
		}
		private static void SyncWithStoredAdjustment() {
			if(System.IO.File.Exists(LocalPaths.berkleyPath)) {
				try {
					adjustment = long.Parse(System.IO.File.ReadAllText(LocalPaths.berkleyPath));
					Console.Log("Adjusted the berkley clock by a stored value of " + adjustment.ToString());
					isAdjusted = true;
				}
				catch {
					// isAdjusted stays false here and when the file is absent, so the next
					// GetUTCNow retries the file.
					adjustment = 0;
					Console.Log("Could not adjust with stored berkley adjustment. The adjustment file does not exist or has been tampered with.");
				}
			} 
		}

		internal static DateTime GetUTCNow() {
			
			if(!isAdjusted) {
				SyncWithCorrectTimestamp();
			}

			return TimeManip.ToHumanTime(TimeManip.ToUnixTime(DateTime.UtcNow) + adjustment);
		}

		internal static long GetUTCNowInMilliseconds() {
			return TimeManip.ToUnixTime(GetUTCNow());
		}


	}
}
