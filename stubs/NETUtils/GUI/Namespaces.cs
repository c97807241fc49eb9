// Stand-in for the host's NETUtils library: GUI namespaces the module's files import without using a member of them (one marker each so the imports resolve).
namespace NETUtils.GUI.GraphNew { public static class GraphNewNamespace { } }
namespace NETUtils.GUI.Components { public static class ComponentsNamespace { } }
namespace NETUtils.GUI.Utils { public static class UtilsNamespace { } }
