namespace TapjoyUnity.Internal
{
    using UnityEngine;

    /// <summary>
    /// Utility class to help initialize the Android.
    /// </summary>
    public sealed class TapjoyUnityInit : MonoBehaviour
    {
        /// <summary>
        /// Awake runs before any Start, so the Android binding is installed before other scripts'
        /// Start methods run.
        /// </summary>
        private void Awake()
        {
            ApiBindingAndroid.Install();
        }
    }
}
