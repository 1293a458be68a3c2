// Stand-in for Boo.Lang.Runtime.RuntimeServices (the Boo runtime is not available here): the late-bound
// conversions, comparisons and operators that compiled UnityScript/Boo code calls.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		/// <summary>Converts value to toType: null stays null, instances pass through, numbers convert.</summary>
		public static object Coerce(object value, Type toType) {
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (IsNumber(value)) {
				Type target = Nullable.GetUnderlyingType(toType) ?? toType;
				if (target.IsEnum) return Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
				if (typeof(IConvertible).IsAssignableFrom(target)) return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
			}
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType + ".");
		}

		/// <summary>Equality as Boo's == on objects: null-safe (the other side's Equals decides), numbers compare by value.</summary>
		public static bool EqualityOperator(object lhs, object rhs) {
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs == null) return rhs.Equals(lhs);
			if (rhs == null) return lhs.Equals(rhs);
			if (IsNumber(lhs) && IsNumber(rhs)) {
				if (lhs is float || lhs is double || rhs is float || rhs is double)
					return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
				return Convert.ToDecimal(lhs, CultureInfo.InvariantCulture) == Convert.ToDecimal(rhs, CultureInfo.InvariantCulture);
			}
			return lhs.Equals(rhs);
		}

		/// <summary>Truth of a value: null, false, zero and the empty string are false; anything else is true.</summary>
		public static bool ToBool(object value) {
			if (value == null) return false;
			if (value is bool b) return b;
			if (value is string s) return s.Length != 0;
			if (IsNumber(value)) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
			return true;
		}

		/// <summary>Any boxed number as int (fractions rounded as Convert does).</summary>
		public static int UnboxInt32(object value) {
			if (value is int i) return i;
			if (!IsNumber(value)) throw new InvalidCastException("Cannot unbox " + (value == null ? "null" : value.GetType().ToString()) + " as int.");
			return Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}

		public static string op_Addition(string lhs, string rhs) {
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition(object lhs, string rhs) {
			return string.Concat(lhs, rhs);
		}

		static bool IsNumber(object value) {
			if (value == null || value is Enum) return false;
			TypeCode code = Type.GetTypeCode(value.GetType());
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}
	}
}
