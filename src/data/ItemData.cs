namespace data {
	using System;

	// アイテム (items.txt の1行). 杖のアイテムIDは 装備ID + 5.
	// 列 (TAB区切り): id, 名前, 分類, 状態, フラグ, 値段(クリスタル), 販売数(-1は無制限), アイコン, NEW(1/0), 説明, 購入スクリプト
	// 分類: 1 = 杖. 状態: 0 = 未発見, 1 = 発見(お店に並ぶ). フラグ: 1 = 使うアイテム(買うと在庫が増える).
	public class ItemData {
		public const int CATEGORY_WEAPON = 1;
		public const int STATE_FINDED = 1;
		public const int FLAG_USE = 1;

		public int id_;
		public string name_;
		public int category_;
		public int state_;
		private int flag_;
		public int price_;
		public int saleNum_;
		public int icon_;
		public bool new_;
		public string explain_;
		public string purchaseScript_;
		public int buyNum_;		// 買った数
		public int stock_;		// 持っている数

		public ItemData(int index, string line) {
			string[] s = line.Split('\t');
			id_ = int.Parse(s[0]);
			name_ = s[1];
			category_ = int.Parse(s[2]);
			state_ = int.Parse(s[3]);
			flag_ = int.Parse(s[4]);
			price_ = int.Parse(s[5]);
			saleNum_ = int.Parse(s[6]);
			icon_ = int.Parse(s[7]);
			new_ = s[8] == "1";
			explain_ = s[9];
			purchaseScript_ = s.Length > 10 ? s[10] : string.Empty;
		}

		public bool Check(int flag) {
			return (flag_ & flag) != 0;
		}
	}
}
