// Stand-in for the phone's app store (billing service): every purchase request comes back not bought,
// and no item is ever bought.
using System;

namespace kairo.unity.plat
{
	public class Store
	{
		public static bool RequestPurchase(string productId)
		{
			Console.Out.WriteLine("store: purchase " + productId + ": not bought");
			return false;
		}

		public static bool IsPurchased(string productId)
		{
			return false;
		}
	}
}
