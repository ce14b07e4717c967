/*
 * Exception that carries a failed validation's text as its message.
 */
using System;

namespace Jaldeto.Facade
{
	public class ValidationException : Exception
	{
		public ValidationException(ValidationResult result)
			:base(result.Text)
		{
		}
	}
}
