using Janus.Windows.UI;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Converts a bool to the Janus command state.
	/// </summary>
	internal static class BoolExtensions
	{
		public static InheritableBoolean ToIhBool(this bool value)
		{
			return value ? InheritableBoolean.True : InheritableBoolean.False;
		}
	}
}
