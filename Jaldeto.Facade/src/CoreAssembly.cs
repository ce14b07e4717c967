using System;

namespace Jaldeto.Facade
{
	/// <summary>
	/// The core assembly (Jaldeto.Facade), whose version is written into the report data.
	/// </summary>
	public static class CoreAssembly
	{
		public static Version Version
		{
			get { return typeof(CoreAssembly).Assembly.GetName().Version; }
		}
	}
}

// Imported by the client without using a type of it; a namespace exists only through a type.
namespace Jaldeto.Facade.Module { internal static class NamespaceDoc { } }
