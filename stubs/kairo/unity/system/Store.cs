// Stand-in for the app store's billing service: nothing is ever paid for here.
namespace kairo.unity.system {
	public class Store {
		/** 購入済みか(このスタンドインでは何も買われていない) */
		public static bool IsPurchased(string productId) {
			return false;
		}
		/** 購入の復元: 購入済みのアイテム(何も見つからない) */
		public static string[] Restore() {
			return new string[0];
		}
	}
}
