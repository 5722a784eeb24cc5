namespace data {
	using System;

	// 装備 (杖) (equipment.txt の1行). 装備IDのアイテムは itemData_[装備ID + 5].
	// 列 (TAB区切り): id, 名前, アイコン(resEquipment_.seb[0] のコマ),
	//   ステータス(HP,MP,防御,魔力,回復,ファイア,アクア,サンダー のカンマ区切り), 説明
	public class EquipmentData {
		public readonly string[] STATUSNAME = { "HP", "MP", "防御", "魔力", "回復", "ファイア", "アクア", "サンダー" };

		public int id_;
		public string name_;
		public int icon_;
		public int[] status_;
		public string explain_;

		public EquipmentData(int index, string line) {
			string[] s = line.Split('\t');
			id_ = int.Parse(s[0]);
			name_ = s[1];
			icon_ = int.Parse(s[2]);
			string[] st = s[3].Split(',');
			status_ = new int[STATUSNAME.Length];
			for (int i = 0; i < status_.Length; i++) {
				status_[i] = int.Parse(st[i]);
			}
			explain_ = s[4];
		}
	}
}
