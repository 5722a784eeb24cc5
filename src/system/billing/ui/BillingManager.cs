using kairo.unity.system;

namespace system.billing.ui
{
	//==============================
	// <T>課金の管理.</T>
	//==============================
	public class BillingManager
	{
		private static BillingManager instance_;

		public static BillingManager GetInstance()
		{
			if (instance_ == null) {
				instance_ = new BillingManager();
			}
			return instance_;
		}

		/** 購入を復元する。復元したものがあればtrue */
		public bool CallRestoreFlow(out string message)
		{
			string[] items = Store.Restore();
			message = KairoText.LT(items.Length > 0 ? "購入を復元しました" : "復元できる購入はありませんでした");
			return items.Length > 0;
		}
	}
}
