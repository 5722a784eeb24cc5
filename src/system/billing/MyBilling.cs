using kairo.unity.system;

namespace system.billing
{
	//==============================
	// <T>課金アイテム.</T>
	//==============================
	public class MyBilling
	{
		/** 広告を消すアイテム */
		public const string ITEM_AD_OFF = "ad_off";

		private static MyBilling instance_;

		public class Item
		{
			private string productId_;

			public Item(string productId)
			{
				productId_ = productId;
			}

			/** 購入済みか */
			public bool CheckProvision()
			{
				return Store.IsPurchased(productId_);
			}
		}

		public static MyBilling GetInstance()
		{
			if (instance_ == null)
				instance_ = new MyBilling();
			return instance_;
		}

		public Item GetItem(string productId)
		{
			return new Item(productId);
		}
	}
}
