// Stand-in for the app store's billing service: it sells nothing. A purchase answers unpaid unless
// a test's own call has set WillPay.
using System;

namespace Billing
{
	public static class Store
	{
		public static bool WillPay;

		public static void Purchase(string productId, Action<bool> paid)
		{
			UnityEngine.Debug.Log("Purchase " + productId + ": " + (WillPay ? "paid" : "unpaid"));
			paid(WillPay);
		}
	}
}
