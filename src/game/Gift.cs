namespace game
{
	using System;
	using kairo.unity.ui;
	using data;
	using form;

	//==============================
	// <T>ステージの終わりの宝箱 (baseType_ は宝の種類 AreaData.TREASURE_*. 2 はボスを倒すとクリアになる印).</T>
	//==============================
	public class Gift : ObjectBase
	{
		/** 宝箱のセブ(0 閉じている, 1 開いている) */
		public const int SEB_CHEST = 22;
		/** 中身の絵(セブ29): お金, 経験値, クリスタル */
		private static int[] TREASURE_FRAME = { 1, 3, 4 };

		/** 中身の数 */
		public int num_;
		/** 宝箱に着く探索位置 */
		public int length_;
		public bool isOpen_;

		public Gift(int type, int num, int length)
		{
			short[] rect = apdat_.resQuest_.seb[SEB_CHEST].GetBoundingRect(0);
			baseType_ = type;
			num_ = num;
			length_ = length;
			w_ = rect[2];
			h_ = rect[3];
			x_ = GetStopX() + length;
			y_ = view_.GetGameHeight() - 86 - h_ / 2;
		}

		/** 宝箱が止まる位置 */
		private int GetStopX()
		{
			return view_.GetGameWidth() / 2 + 20;
		}

		/** 開けて中身を出す */
		public void Open(QuestForm form)
		{
			isOpen_ = true;
			int frame = TREASURE_FRAME[baseType_ - AreaData.TREASURE_MONEY];
			apdat_.treasureaGift_.Add(new int[] { x_, y_, baseType_, num_, 0, 0, 0, 0, frame });
		}

		public override bool Update(QuestForm form)
		{
			if (isOpen_) {
				// 中身が出きったらクリア
				if (form.isClear_ && form.GetExploreMode() == 5) {
					form.SetExploreMode(7);
				}
			} else if (form.isBossDefeat_) {
				// ボスを倒すと宝箱が出て開く
				x_ = GetStopX();
				Open(form);
				form.isGiftOpen_ = true;
			} else if (form.GetExploreMode() == 2) {
				// 進むと近づき, 着いたら宝箱のモード
				x_ = Math.Max(GetStopX(), GetStopX() + length_ - apdat_.explorePos_);
				if (x_ == GetStopX() && !form.IsBattle()) {
					form.SetExploreMode(5);
				}
			}
			return true;
		}

		public override void Draw(Graphics g, int ofsX, int ofsY, QuestForm form)
		{
			apdat_.resQuest_.DrawSeb(g, x_, y_, SEB_CHEST, isOpen_ ? 1 : 0);
		}
	}
}
