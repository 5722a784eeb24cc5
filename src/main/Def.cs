namespace main
{
	//==============================
	// <T>ゲームの定数.</T>
	//==============================
	public class Def
	{
		// オブジェクトの種類
		public const int B_TYPE_HERO = 0;
		public const int B_TYPE_ENEMY = 1;

		// オブジェクトの状態
		public const int OBJECT_STATE_NORMAL = 0;
		public const int OBJECT_STATE_ARRIVAL = 1;
		public const int OBJECT_STATE_ATTACK = 3;
		public const int OBJECT_STATE_ESCAPE = 5;
		public const int OBJECT_STATE_TO_DIE = 7;
		public const int OBJECT_STATE_EAT = 8;

		// 探索モード (apdat_.exploreMode_: 1 開始, 2 探索・戦闘, 5 宝箱, 6 ゲームオーバー, 7 クリア)
		/** クリア後, 魔女が歩いて去るフィールド */
		public const int EXPLOERE_MODE_FIELD = 7;
		public const int EXPLOERE_MODE_EVENT = 2;
		public const int EXPLOERE_MODE_DIE = 6;

		// ステータス(Character.GetStatus)
		public const int STATUS_MAXHP = 0;
		public const int STATUS_MAXMP = 1;
		public const int STATUS_DEF = 2;
		public const int STATUS_ATK = 3;
		public const int STATUS_RECOVERY = 4;

		// モーション
		public const int MOTIONINDEX_BUMP = 2;
		public const int MOTIONINDEX_DIE = 3;

		// クエストのセブ
		public const int SEB_Q_BUMP = 10;
		public const int SEB_Q_HEAL = 11;
		public const int SEB_Q_LEVELUP = 12;
		public const int SEB_Q_MAGICPRESS = 13;
		public const int SEB_Q_MP_FULL = 14;
		public const int SEB_EXP_EFFECT_MISTAKE = 15;

		public const int SWITCH_ON = 1;

		// セーブデータの位置
		public const int ARRAY_INTS_SAVED_PLAY_START_COUNTTER = 12;
		public const int ARRAY_LNGS_SAVE_MONEY = 0;
		public const int ARRAY_LNGS_SYSSAVE_HIGHSCORE = 2;
	}
}
