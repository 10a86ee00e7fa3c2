// Stand-in for the VoxelBusters billing wrapper (Google Play / App Store purchases, not available here): initialises, lists no store products, answers every purchase unpaid.
// Test hook: a test sets testPayNext = true and the next Buy answers Success (the flag is then cleared); nothing else pays.
using System;
using System.Collections;
using VoxelBusters.NativePlugins;

public class GVBBillingManager : GSingletonMono<GVBBillingManager>
{
	public enum E_BILLING_RESULT { Cancel, Success, Failed }

	public delegate void funcInit(bool success);

	public bool testPayNext;

	public bool productRequestFinished { get; private set; }

	IEnumerator _Later(Action a)
	{
		yield return null;
		a();
	}

	public void Init(funcInit cb, float timeout)
	{
		StartCoroutine(_Later(() =>
		{
			productRequestFinished = true;
			UnityEngine.Debug.Log("[Billing] initialised");
			if (null != cb) cb(true);
		}));
	}

	public void Reset()
	{
		productRequestFinished = false;
	}

	// The store here lists no products.
	public BillingProduct GetProduct(string productID)
	{
		return null;
	}

	public bool Buy(string productID, Action<E_BILLING_RESULT, BillingTransaction> cb)
	{
		if (!productRequestFinished)
			return false;

		bool paid = testPayNext;
		testPayNext = false;

		BillingTransaction transaction = new BillingTransaction();
		transaction.ProductIdentifier = productID;
		transaction.TransactionState = paid ? eBillingTransactionState.Purchased : eBillingTransactionState.Failed;
		UnityEngine.Debug.Log("[Billing] buy " + productID + (paid ? ": paid (test)" : ": unpaid"));

		StartCoroutine(_Later(() => { if (null != cb) cb(paid ? E_BILLING_RESULT.Success : E_BILLING_RESULT.Failed, transaction); }));
		return true;
	}
}
