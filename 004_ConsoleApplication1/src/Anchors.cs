// Namespaces that Program.cs imports without using anything from them.
namespace DataInterchange { internal static class Anchor { } }
namespace SocketCode { internal static class Anchor { } }
