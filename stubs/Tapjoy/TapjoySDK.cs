// Stand-in for the Tapjoy SDK's Unity glue (outside ad network, not available here): the runtime-callback base and the Android binding.
namespace TapjoyUnity
{
	public class TapjoyRuntimeCallbacks
	{
		public virtual string GetFyberUserId()
		{
			return string.Empty;
		}
	}
}

namespace TapjoyUnity.Internal
{
	public static class ApiBindingAndroid
	{
		// No Android runtime here, so nothing to bind.
		public static void Install()
		{
		}
	}
}
