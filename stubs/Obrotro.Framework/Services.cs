// Obrotro.Framework.Services of the maker's framework (not available): the namespace is imported by
// the callers but nothing from it is used; this type only makes the namespace exist.
namespace Obrotro.Framework.Services
{
	internal static class NamespaceMarker { }
}
