// Namespaces that callers import without using anything from them.
namespace Common.helper { internal static class Anchor { } }
namespace Common.model.wrapper { internal static class Anchor { } }
