// Stand-in for UnityScript.Lang.UnityBuiltins (the UnityScript runtime is not available here):
// UnityScript's global parseInt/parseFloat functions.
using System.Globalization;

namespace UnityScript.Lang {
	public static class UnityBuiltins {
		public static int parseInt(string value) {
			return int.Parse(value, CultureInfo.InvariantCulture);
		}

		/// <summary>Truncates toward zero.</summary>
		public static int parseInt(float value) {
			return (int) value;
		}

		public static float parseFloat(string value) {
			return float.Parse(value, CultureInfo.InvariantCulture);
		}
	}
}
