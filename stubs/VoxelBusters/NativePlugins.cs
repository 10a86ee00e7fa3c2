// Stand-in for VoxelBusters Native Plugins' types (outside SDK, not available here): settings, billing, achievement and game-services delegates.
namespace VoxelBusters.NativePlugins
{
	public static class NPSettings
	{
		public static class Billing
		{
			public static class Android
			{
				// No store key exists here.
				public const string PublicKey = "";
			}
		}
	}

	public enum NotificationType { Alert = 4 }

	public enum eLeaderboardTimeScope { ALL_TIME }

	public delegate void GameServiceViewClosed(string error);

	public class BillingProduct
	{
		public string LocalizedPrice;
	}

	public enum eBillingTransactionState { Purchased, Failed }

	public class BillingTransaction
	{
		public string ProductIdentifier;
		public eBillingTransactionState TransactionState;
	}

	public class Achievement
	{
		public double PercentageCompleted;
	}
}

namespace VoxelBusters.NativePlugins.LocalUser
{
	public delegate void AuthenticationCompletion(bool success, string error);
}

namespace VoxelBusters.NativePlugins.GameServices
{
	// The same callback reached as LocalUser.AuthenticationCompletion where only the namespaces above are imported.
	public static class LocalUser
	{
		public delegate void AuthenticationCompletion(bool success, string error);
	}
}
