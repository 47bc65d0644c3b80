namespace Facebook.Unity.Mobile.Android
{
    using UnityEngine;

    /// <summary>
    /// Interface for interacting with AndroidJavaClass. Created as an interface to allow for mocking.
    /// </summary>
    internal interface IAndroidJavaClass
    {
        /// <summary>
        /// The generic overload returns a value and takes no arguments. The void overload forwards
        /// args.
        /// </summary>
        T CallStatic<T>(string methodName);

        void CallStatic(string methodName, params object[] args);
    }
}
