// The client imports this namespace without using a type of it; a namespace of a referenced
// assembly exists only through a type in it, hence the internal marker class.
namespace Jaldeto.Quality.Logic { internal static class NamespaceDoc { } }
