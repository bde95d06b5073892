// Stand-in for the app store's billing: no payment ever completes here; only a test may mark a product paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Billing
{
	public static class StoreBilling
	{
		static readonly HashSet<string> paid = new HashSet<string>();

		public static void Purchase(string productId, Action<bool, string> done)
		{
			bool ok = paid.Contains(productId);
			string message = ok ? "payment completed" : "payment not completed";
			Debug.Log("[billing] purchase " + productId + ": " + message);
			done(ok, message);
		}

		public static void Restore(Action<List<string>> done)
		{
			List<string> owned = paid.OrderBy(p => p).ToList();
			Debug.Log("[billing] restore: " + (owned.Count == 0 ? "nothing owned" : string.Join(", ", owned)));
			done(owned);
		}

		public static void MarkPaidForTest(string productId) { paid.Add(productId); }

		public static void Reset() { paid.Clear(); }
	}
}
