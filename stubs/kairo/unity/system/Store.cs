// Stand-in for the app store's billing service: nothing is ever paid for here.
namespace kairo.unity.system {
	using System.Collections.Generic;

	public class Store {
		private static HashSet<string> purchased_ = new HashSet<string>();

		/** 購入済みか(このスタンドインでは、テストが印を付けたものだけ) */
		public static bool IsPurchased(string productId) {
			return purchased_.Contains(productId);
		}
		/** テストだけが呼ぶ: アイテムを購入済みにする */
		public static void MarkPurchasedForTest(string productId) {
			purchased_.Add(productId);
		}
		/** 購入の復元: 何も見つからない */
		public static string[] Restore() {
			return new string[0];
		}
	}
}
