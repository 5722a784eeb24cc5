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

		/** 購入を復元する */
		public bool CallRestoreFlow(out string message)
		{
			message = string.Empty;
			return false;
		}
	}
}
