using kairo.unity.plat;

namespace system.billing {
	/// <summary>The game's purchasable items; the store answers whether each is bought.</summary>
	public class MyBilling {
		private static MyBilling instance_ = new MyBilling();
		private BillingItem[] items_ = { new BillingItem("remove_ads", "広告削除", 360) };

		public static MyBilling GetInstance() {
			return instance_;
		}

		public BillingItem GetItem(int index) {
			return items_[index];
		}
	}

	public class BillingItem {
		public string id_, name_;
		public int price_;

		public BillingItem(string id, string name, int price) {
			id_ = id;
			name_ = name;
			price_ = price;
		}

		/// <summary>1 when bought, 0 when not.</summary>
		public int GetState() {
			return Store.IsPurchased(id_) ? 1 : 0;
		}

		/// <summary>Asks the store to buy the item; true when it was bought.</summary>
		public bool Buy() {
			return Store.RequestPurchase(id_);
		}
	}
}
