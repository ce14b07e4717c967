/*
 * Static checks that turn user input into ValidationResult objects: property values against their
 * type and min/max, dates, e-mail addresses, phone numbers, text module keys and history text
 * length. Each check starts from a valid result with code Unknown. On failure it sets level Error,
 * a specific code and a localized message formatted with the input or the limits. The regex
 * patterns are compiled on first use and then reused.
 */
using System;
using System.Text.RegularExpressions;

namespace Jaldeto.Facade
{
	using static Jaldeto.Common.PlantData;

	public class Validator
	{
		const string REGEX_EMAIL = @"^[_a-zA-Z0-9-]+(\.[_a-zA-Z0-9-]+)*@[a-zA-Z0-9-]+(\.[a-zA-Z0-9-]+)*\.(([0-9]{1,3})|([a-zA-Z]{2,3})|(aero|coop|info|museum|name))$";
		/// <summary>
		/// Optional leading plus, then only digits, parentheses, spaces and hyphens; "+12 (34)
		/// 567-8" passes.
		/// </summary>
		const string REGEX_TELEPHONE = @"^[+]?[0-9\(\) -]+$";
		/// <summary>
		/// Optional leading underscores, at least one letter, then up to 50 letters, digits or
		/// underscores; "_ab1" passes and "1ab" fails.
		/// </summary>
		public const string REGEX_TEXTMODULEKEY = @"^_*[a-zA-Z]+[a-zA-Z_0-9]{0,50}$";

		protected PlantDocument doc;

		public Validator(PlantDocument doc)
		{
			// A null document is rejected at construction, so Document is never null.
			if (doc == null)
				throw new ArgumentNullException("doc");
			this.doc = doc;
		}
		public PlantDocument Document
		{
			get { return doc; }
		}

		/*
		 * Static validation methods
		 */
		public static ValidationResult IsValidPropertyInput(PropertyRow propRow, string input)
		{
			//property mandatory but not set:
			//no error if property not mandatory and not set
			ValidationResult result = new ValidationResult();
			result.code = ValidatinResultCode.Unknown;
			result.text = string.Empty;

			// Mandatory and empty fails at once with InputRequired; optional and empty is valid
			// without any conversion.
			if (propRow.IsMandatory && string.IsNullOrEmpty(input))
			{
				result.level = ErrorLevel.Error;
				result.code = ValidatinResultCode.InputRequired;
				result.text = string.Format(Strings.Find(result.code), propRow.Name);
				return result;
			}
			if (!propRow.IsMandatory && string.IsNullOrEmpty(input))
				return result;
			bool ok = false;
			object min = propRow.GetTypedMinValue();
			object max = propRow.GetTypedMaxValue();
			object typedVal;
			Type type = propRow.GetPropType();

			//convert and test
			try
			{
				// For strings the limits are a length range, so min and max must hold ints.
				// Unsupported types throw InvalidOperationException out of this method, because
				// only format and overflow errors are caught below.
				if (type == typeof(string))										//String
				{
					typedVal = input;
					ok = CheckLimits((string)typedVal, (int)min, (int)max);
				}
				else if (type == typeof(int))									//Int32
				{
					typedVal = Convert.ToInt32(input);
					ok = CheckLimits((int)typedVal, (int)min, (int)max);
				}
				else if (type == typeof(long))									//Int64
				{
					typedVal = Convert.ToInt64(input);
					ok = CheckLimits((long)typedVal, (long)min, (long)max);
				}
				else if (type == typeof(float))									//Single
				{
					typedVal = Convert.ToSingle(input);
					ok = CheckLimits((float)typedVal, (float)min, (float)max);
				}
				else if (type == typeof(double))								//Double
				{
					// Convert uses the current culture, so the decimal separator follows the
					// user's settings.
					typedVal = Convert.ToDouble(input);
					ok = CheckLimits((double)typedVal, (double)min, (double)max);
				}
				else
					throw new InvalidOperationException("Der Datentyp '" + type.ToString() + "' wird bei Eigenschaften nicht untestützt!");
			}
			catch (FormatException) { }	//do nothing if format is inadequate
			catch (OverflowException) { }	//do nothing if parsed value cannot be stored in gotton type

			// Parse errors leave ok false, so bad format, overflow and out-of-range values all
			// report InputNotInRange with the name, min and max.
			if (ok) return result;	//value verified

			result.level = ErrorLevel.Error;
			result.code = ValidatinResultCode.InputNotInRange;
			result.text = string.Format(Strings.Find(result.code), propRow.Name, min, max);
			return result;
		}

		public static ValidationResult IsValidDateInput(string s, out DateTime dt)
		{
			ValidationResult result = new ValidationResult();
			result.code = ValidatinResultCode.Unknown;
			result.text = string.Empty;

			// Parsing follows the current culture, and dt holds DateTime.MinValue on failure.
			if (!DateTime.TryParse(s, out dt))
			{
				result.level = ErrorLevel.Error;
				result.code = ValidatinResultCode.InvDateExpression;
				result.text = string.Format(Strings.Find(result.code), s);
				return result;
			}
			return result;
		}

		public static ValidationResult IsValidEmailInput(string s)
		{
			ValidationResult result = new ValidationResult();
			result.code = ValidatinResultCode.Unknown;
			result.text = string.Empty;

			if (!RxEmail.IsMatch(s))
			{
				result.level = ErrorLevel.Error;
				result.code = ValidatinResultCode.InvEmailExpression;
				result.text = string.Format(Strings.Find(result.code), s);
				return result;
			}
			return result;
		}

		public static ValidationResult IsValidPhoneInput(string s)
		{
			ValidationResult result = new ValidationResult();
			result.code = ValidatinResultCode.Unknown;
			result.text = string.Empty;

			if (!RxPhone.IsMatch(s))
			{
				result.level = ErrorLevel.Error;
				result.code = ValidatinResultCode.InvPhoneExpression;
				result.text = string.Format(Strings.Find(result.code), s);
				return result;
			}
			return result;
		}

		public static ValidationResult IsValidTextModuleKey(string s)
		{
			ValidationResult result = new ValidationResult();
			result.code = ValidatinResultCode.Unknown;
			result.text = string.Empty;

			if (!RxTextModuleKey.IsMatch(s))
			{
				result.level = ErrorLevel.Error;
				result.code = ValidatinResultCode.InvTextModuleKey;
				result.text = string.Format(Strings.Find(result.code), s);
				return result;
			}
			return result;
		}

		public static ValidationResult IsValidHistoryInput(string s)
		{
			ValidationResult result = new ValidationResult();
			result.code = ValidatinResultCode.Unknown;
			result.text = string.Empty;
			// Null counts as valid; otherwise only the length is limited, to between 0 and 1000000
			// characters.
			if (s == null)
				return result;
			if (!CheckLimits(s, 0, 1000000))
			{
				result.level = ErrorLevel.Error;
				result.code = ValidatinResultCode.InvPlantHistory;
				result.text = string.Format(Strings.Find(result.code), 1000000);
				return result;
			}
			return result;
		}

		/*
		 *	Tools for input range verification, returning 'false' when input not in range
		 */
		public static bool CheckLimits(string s, int min, int max)
		{
			// Bounds are inclusive in each overload; e.g. a length of 5 with min 0 and max 5
			// passes.
			if (s.Length < min || s.Length > max)
				return false;
			return true;
		}
		public static bool CheckLimits(double d, double min, double max)
		{
			if(d < min || d > max)
				return false;
			return true;
		}
		public static bool CheckLimits(float f, float min, float max)
		{
			if (f < min || f > max)
				return false;
			return true;
		}
		public static bool CheckLimits(DateTime dt, DateTime min, DateTime max)
		{
			if (dt < min || dt > max)
				return false;
			return true;
		}

		//Helpers for optimized regex comparison
		private static Regex rxEmail;
		private static Regex rxPhone;
		private static Regex rxTextModuleKey;
		/// <summary>
		/// Created on first access and then reused for every call.
		/// </summary>
		private static Regex RxEmail
		{
			get
			{
				if (rxEmail == null)
					rxEmail = new Regex(REGEX_EMAIL, RegexOptions.Compiled | RegexOptions.Singleline);
				return rxEmail;
			}
		}
		private static Regex RxPhone
		{
			get
			{
				if (rxPhone == null)
					rxPhone = new Regex(REGEX_TELEPHONE, RegexOptions.Compiled | RegexOptions.Singleline);
				return rxPhone;
			}
		}
		private static Regex RxTextModuleKey
		{
			get
			{
				if (rxTextModuleKey == null)
					rxTextModuleKey = new Regex(REGEX_TEXTMODULEKEY, RegexOptions.Compiled | RegexOptions.Singleline);
				return rxTextModuleKey;
			}
		}
	}
}
