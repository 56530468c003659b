// Stand-in for the Melvinix ERP host: namespaces the task module imports but uses nothing from.
namespace MelvinixCommon
{
    /// <summary>Placeholder so that the namespace exists.</summary>
    public static class CommonPlaceholder
    {
    }
}

namespace MelvinixShared
{
    /// <summary>Placeholder so that the namespace exists.</summary>
    public static class SharedPlaceholder
    {
    }
}
