namespace game
{
	using kairo.unity.ui;
	using form;
	using main;

	//==============================
	// <T>魔法弾 (type_: 0 ファイア, 1 アクア, 2 サンダー).</T>
	//==============================
	public class Magics : ObjectBase
	{
		/** 飛ぶ速さ. サンダーは前の敵に落ちる */
		private static int[] SPEED = { 8, 6, 0 };
		/** 魔法弾のセブ(+種類) */
		public const int SEB_MAGIC = 2;
		/** 当たったときのセブ(+種類) */
		public const int SEB_HIT = 5;
		/** サンダーが落ちている時間 */
		public const int THUNDER_TIME = 8;
		/** 当たってから消えるまでの時間 */
		public const int HIT_TIME = 8;

		/** 0 飛んでいる, 1 当たった */
		public int status_;
		public int type_;
		public float posX_;
		public float posY_;
		public float posW_;
		public float posH_;
		/** 溜めた長押しレベル */
		public int LongPressAttribute_;
		public int frame_;

		public Magics(int x, int y, int type, int power, bool full, int longPress)
		{
			type_ = type;
			LongPressAttribute_ = longPress;
			posX_ = x;
			posY_ = y;
			posW_ = posH_ = apdat_.GetattackSize(power);
			// 溜めきると大きくなる
			if (full) {
				posW_ = posW_ * 3 / 2;
				posH_ = posH_ * 3 / 2;
			}
			// サンダーは前の敵に落ち, 後ろへ広がる
			if (type == 2) {
				posW_ *= 3;
				posX_ = GetFrontEnemyX(x);
			}
		}

		/** xより前にいる一番近い敵の位置(いなければ少し先) */
		private int GetFrontEnemyX(int x)
		{
			int ret = x + (int)posW_ / 2;
			int min = view_.GetGameWidth();
			for (int i = 0; i < apdat_.exploreObjects_.Size(); i++) {
				Enemy enemy = apdat_.exploreObjects_.ElementAt(i) as Enemy;
				if (enemy != null && !enemy.isDie_ && x < enemy.x_ && enemy.x_ < min) {
					min = enemy.x_;
					ret = min;
				}
			}
			return ret;
		}

		/** 動かす. 消えるときtrue */
		public bool UpdateMagic()
		{
			frame_++;
			if (status_ == 1) {
				return HIT_TIME <= frame_;
			}
			posX_ += SPEED[type_];
			if (type_ == 2) {
				return THUNDER_TIME <= frame_;
			}
			return view_.GetGameWidth() + posW_ < posX_;
		}

		/** 敵に当たった */
		public void Hit()
		{
			status_ = 1;
			frame_ = 0;
		}

		public override bool Update(QuestForm form)
		{
			return !UpdateMagic();
		}

		public override void Draw(Graphics g, int ofsX, int ofsY, QuestForm form)
		{
			Draw(g);
		}

		public void Draw(Graphics g)
		{
			Seb seb = apdat_.resQuest_.seb[(status_ == 0 ? SEB_MAGIC : SEB_HIT) + type_];
			apdat_.DrawSebScale(g, (int)posX_, (int)posY_, seb, frame_ % seb.GetMaxFrame(), (int)posW_, (int)posH_);
		}
	}
}
