// Stand-in for UnityEngine.SceneManagement, UnityEngine.SocialPlatforms and UnityEngine.Assertions.
// src/ only names these namespaces in `using` lines, so each holds one empty type of the engine's.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>A range of leaderboard entries.</summary>
    public struct Range
    {
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
