// Stand-in for the phone's app store (billing service): every purchase request comes back not bought;
// only a test's own call to SetPurchased marks an item bought.
using System;
using System.Collections.Generic;

namespace kairo.unity.plat
{
	public class Store
	{
		private static HashSet<string> bought_ = new HashSet<string>();

		public static bool RequestPurchase(string productId)
		{
			Console.Out.WriteLine("store: purchase " + productId + ": not bought");
			return false;
		}

		public static bool IsPurchased(string productId)
		{
			return bought_.Contains(productId);
		}

		public static void SetPurchased(string productId)
		{
			bought_.Add(productId);
		}
	}
}
