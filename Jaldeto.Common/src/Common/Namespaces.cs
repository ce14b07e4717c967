// Namespaces that code of other projects imports without using a type of them. A namespace of a
// referenced assembly exists only through a type in it, hence one internal marker class each.
namespace Jaldeto.Common.Tokens { internal static class NamespaceDoc { } }
namespace Jaldeto.Common.Log { internal static class NamespaceDoc { } }
namespace Jaldeto.Common.Threading { internal static class NamespaceDoc { } }
namespace Jaldeto.Common.Utilities { internal static class NamespaceDoc { } }
namespace Jaldeto.Common.DataSetCSV { internal static class NamespaceDoc { } }
namespace Jaldeto.Data { internal static class NamespaceDoc { } }
namespace Jaldeto.Plant { internal static class NamespaceDoc { } }
namespace Jaldeto.Calculation { internal static class NamespaceDoc { } }
namespace Jaldeto.DAL.Modules { internal static class NamespaceDoc { } }
namespace Jaldeto.Classes.Propertygrid { internal static class NamespaceDoc { } }
