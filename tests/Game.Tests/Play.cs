using System.Linq;
using System.Reflection;
using Xunit;

// The engine stand-in and the game's singletons are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh through the host, as a new run of the program, and plays commands.
/// </summary>
static class Play
{
    public static string Boot()
    {
        // A new process would start with no objects and no singletons: end the last test's scene
        // (its OnDestroy still sees its singletons), then drop the singletons it left.
        UnityEngine.Player.Reset();
        foreach (var t in typeof(GameManager).Assembly.GetTypes())
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == t && !f.IsInitOnly && !f.IsLiteral) f.SetValue(null, null);
        return Host.Boot();
    }

    public static string Do(params string[] lines)
    {
        return string.Concat(lines.Select(Host.Exec));
    }
}
