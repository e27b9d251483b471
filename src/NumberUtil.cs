using UnityEngine;

namespace common {
	public class NumberUtil {
		/// <summary>
		/// Seconds, rounded up, as hh:mm:ss (3 parts) or mm:ss (2 parts).
		/// </summary>
		public static string numberToTime (float seconds, int parts) {
			int t = Mathf.CeilToInt (seconds);
			if (parts == 3) {
				return string.Format ("{0:00}:{1:00}:{2:00}", t / 3600, t / 60 % 60, t % 60);
			}
			return string.Format ("{0:00}:{1:00}", t / 60, t % 60);
		}
	}
}
