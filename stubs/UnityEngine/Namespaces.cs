// Stand-in for UnityEngine.SceneManagement, UnityEngine.SocialPlatforms and UnityEngine.Assertions.
// src/ only names these namespaces in `using` lines, so each holds one small real type.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Application.LoadLevel(sceneName);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>A range of leaderboard entries.</summary>
    public struct Range
    {
        public int from;
        public int count;

        public Range(int fromValue, int valueCount)
        {
            from = fromValue;
            count = valueCount;
        }
    }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage)
        {
        }
    }

    public static class Assert
    {
        public static void IsTrue(bool condition)
        {
            IsTrue(condition, null);
        }

        public static void IsTrue(bool condition, string message)
        {
            if (!condition)
            {
                throw new AssertionException("Value was False", message);
            }
        }

        public static void IsNotNull(object value)
        {
            IsNotNull(value, null);
        }

        public static void IsNotNull(object value, string message)
        {
            if (value == null || (value is Object && (Object)value == null))
            {
                throw new AssertionException("Value was Null", message);
            }
        }
    }
}
