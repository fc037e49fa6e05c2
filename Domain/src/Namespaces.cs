// ConsoleApplication1 imports these namespaces, but none of its code uses a type from them. A using
// directive needs the namespace to hold a public type, so each holds this one.
namespace Domain.FastDev
{
    public static class NamespaceDoc { }
}

namespace Domain.IoTAliGenieEntity
{
    public static class NamespaceDoc { }
}
