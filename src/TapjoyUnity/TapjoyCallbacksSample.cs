namespace TapjoyUnity
{
    using UnityEngine;		

    /// <summary>
    /// Sample TapjoyRuntimeCallbacks class. The methods here will be called at runtime if implemented.
    /// </summary>
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {
        /// <summary>
        /// Overrides the runtime callback, which Tapjoy calls when implemented.
        /// </summary>
        public override string GetFyberUserId()
        {
            return string.Empty;
        }
    }
}
