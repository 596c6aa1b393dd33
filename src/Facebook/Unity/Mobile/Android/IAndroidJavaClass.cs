namespace Facebook.Unity.Mobile.Android
{
    /// <summary>
    /// Interface for the Android Java Class.
    /// </summary>
    internal interface IAndroidJavaClass
    {
        /// <summary>
        /// Calls a static method.
        /// </summary>
        /// <returns>The result of the method.</returns>
        /// <param name="methodName">Method name.</param>
        /// <typeparam name="T">The type of the result.</typeparam>
        T CallStatic<T>(string methodName);

        /// <summary>
        /// Calls a static method.
        /// </summary>
        /// <param name="methodName">Method name.</param>
        /// <param name="args">Arguments.</param>
        void CallStatic(string methodName, params object[] args);
    }
}
