/*
 * Outcome of a validation, read-only outside the assembly: a result code, a message text and an
 * error level, where any level below Error counts as valid.
 */
namespace Jaldeto.Facade
{
	public class ValidationResult
	{	
		internal ValidatinResultCode code;
		internal string text;
		internal ErrorLevel level;

		internal ValidationResult(ValidatinResultCode code, string text, ErrorLevel level)
		{
			this.code = code;
			this.text = text;
			this.level = level;
		}

		/// <summary>
		/// Defaults to empty text and NoError, so a result built this way is valid until its level
		/// is raised.
		/// </summary>
		internal ValidationResult(ValidatinResultCode code)
			: this(code, string.Empty, ErrorLevel.NoError)
		{
		}

		internal ValidationResult()
			: this(ValidatinResultCode.Unknown)
		{
		}

		public ErrorLevel Level
		{
			get { return level; }
		}

		public ValidatinResultCode Code
		{
			get { return code; }
		}

		public string Text
		{
			get { return text; }
		}

		/// <summary>
		/// Capture anything not an error is valid
		/// </summary>
		public bool IsValid
		{
			get 
			{
				return Level < ErrorLevel.Error;
			}
		}

		public bool IsInvalid { get { return !IsValid; } }
	}
}
