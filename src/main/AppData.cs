using System;
using java.lang;
using kairo.common.cfg;
using kairo.unity.form;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;
using form;
using java.util;
using data;
using game;

namespace main
{
	//==============================
	// <T>アプリ全体のデータ.</T>
	//==============================
	public class AppData
	{
		//---------------------------
		// フォームID
		//---------------------------
		public const int FORMID_BOOT = 0;
		public const int FORMID_SUB = 1;
		public const int FORMID_SP = 2;
		public const int FORMID_TITLE = 3;
		public const int FORMID_SELECT = 4;
		public const int FORMID_SELECTAREA = 5;
		public const int FORMID_SELECTSTAGE = 6;
		public const int FORMID_QUEST = 7;
		public const int FORMID_ENDING = 8;
		public const int FORMID_ROOM = 9;
		public const int FORMID_EQUIPMENT = 10;
		public const int FORMID_RANK = 11;
		public const int FORMID_DEBUG = 12;

		//---------------------------
		// 画面
		//---------------------------
		public const int VIEW_X = 0;
		public const int VIEW_Y = 40;
		public const int VIEW_W = 240;
		public const int UNDER_WINDOW_H = 120;

		//---------------------------
		// 色
		//---------------------------
		public static int COLOR_WHITE = Graphics.GetColorOfRGB(255, 255, 255);
		public static int COLOR_FONT_BLACK = Graphics.GetColorOfRGB(40, 24, 16);
		public static int COLOR_TEXT_RED = Graphics.GetColorOfRGB(255, 64, 64);
		public static int COLOR_TEXT_SKYBLIE = Graphics.GetColorOfRGB(128, 200, 255);
		public static int COLOR_AQUA = Graphics.GetColorOfRGB(0, 255, 255);

		//---------------------------
		// セブ
		//---------------------------
		public const int RESSHOP_SEB_BG = 0;
		public const int RESSHOP_SEB_BG_LONG = 1;
		public const int RESSHOP_SEB_WINDOW = 2;
		public const int RESSHOP_SEB_WINDOW_CANE = 3;
		public const int RESSHOP_SEB_BUTTON = 4;
		public const int RESSHOP_SEB_CURSOR_R = 5;
		public const int RESSELECTSTAGE_SEB_SIGNBOARD = 0;
		public const int RESSELECTSTAGE_SEB_STAGE_STR = 1;
		public const int RESSELECT_SEB_GROUND = 0;
		/** 人のボディセット */
		public const int BODYSET_WALK = 0;
		public const int BODYSET_HAPPY = 1;
		public const int BODYSET_BUMP = 2;
		public const int BODYSET_DIE = 3;
		public const int ENEMYSET_WALK = 0;
		public const int ENEMYSET_ATTACK = 1;
		public const int ENEMYSET_FLEE = 2;
		public const int ENEMYSET_HIT = 3;
		public const int ENEMYSET_KNIGHT_WALK = 4;

		//---------------------------
		// 吹き出し
		//---------------------------
		public const int FUKIDASHI_SOUBICYU = 0;
		public const int FUKIDASHI_DOKOIKU = 1;
		public const int FUKIDASHI_STAGEHAKKEN = 2;
		public const int FUKIDASHI_MATAKIMASU = 3;
		public const int FUKIDASHI_ARIGATOU = 4;
		public const int FUKIDASHI_KONNICHIHA = 5;
		public const int FUKIDASHI_IRASSYAI = 6;

		//---------------------------
		// イベント
		//---------------------------
		public enum EVENT { W_SHOP = 130, W_SHOP_ALLSALE = 131 };

		//---------------------------
		// 持っている杖 haveWeapon_ の要素 {ID, 新しいか}
		//---------------------------
		public const int WEAPON_ID = 0;
		public const int WEAPON_NEW = 1;
		/** スタミナを全回復するのに要るクリスタル */
		public const int NEED_CRYSTAL = 5;

		//---------------------------
		// リソース
		//---------------------------
		/** リソースのバージョン(メジャー*100+マイナー) */
		public static int[] APPLI_VERSION_RESOURCE = new int[] { 100 };
		/** レコードストアのファイル名 [ストア][レコード] */
		public static string[][] RSFILENAMESS = new string[][] {
			new string[0],
			new string[] { "res0.dat", "res1.dat", "res2.dat", "res3.dat", "res4.dat", "res5.dat", "res6.dat", "res7.dat", "res8.dat", "res9.dat",
				"res10.dat", "res11.dat", "res12.dat", "res13.dat", "res14.dat", "res15.dat", "res16.dat", "res17.dat" },
		};

		//---------------------------
		// サウンド
		//---------------------------
		public const int RESSOUND_BGM_MAIN_01 = 0;
		public const int RESSOUND_BGM_MAIN_02 = 1;
		public const int RESSOUND_BGM_BATTLE_00 = 2;
		public const int RESSOUND_BGM_BATTLE_14 = 16;
		public const int RESSOUND_JINGLE_CLEAR = 17;
		public const int RESSOUND_JINGLE_GAMEOVER = 18;
		public const int RESSOUND_SE_BUTTON = 20;
		public const int RESSOUND_SE_ENEMY_ATTACK = 21;
		public const int RESSOUND_SE_GET_COIN = 22;
		public const int RESSOUND_SE_GET_CRYSTAL = 23;
		public const int RESSOUND_SE_MAGIC_FIRE = 24;		// +1 アクア, +2 サンダー
		public const int RESSOUND_SE_MAGIC_LONGPLESS = 27;
		public const int RESSOUND_SE_RECOVERY = 28;
		/** ループ再生するサウンド(BGM) */
		public static int[] BGM = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };

		//---------------------------
		// ソフトキーのラベル
		//---------------------------
		public static string[] softLabels_ = new string[] { "", "決定", "ｷｬﾝｾﾙ", "戻る", "はい", "いいえ", "閉じる", "ﾒﾆｭｰ", "購入", "装備", "設定", "ｽｷｯﾌﾟ", "OK", "続ける", "終了", "次へ" };

		//---------------------------
		// システムセーブ(ストア0のレコード0)
		//---------------------------
		public const int SYSSAVEI_VER = 0;
		public const int SYSSAVEI_REGIST_WAIT = 1;
		public const int SYSSAVEI_INTERSTITIAL = 2;
		public const int SYSSAVEI_AGREE_KIYAKU = 3;
		public const int SYSSAVEI_PADMODE = 4;
		public const int SYSSAVEI_SCREEN_ORIENTATION = 5;
		public const int SYSSAVEI_FLAG = 6;
		public const int SYSSAVEL_STAMINA = 1;
		public const int SYSSAVEL_STAMINA_TIME = 3;
		public const int SYSSAVEL_HIGHSCORE = 2;
		public const int SYSSAVEL_MONEY_HIGHSCORE = 4;
		public static string[] defSysP_ = new string[] { "sys" };
		public static int[] defSysI_ = new int[] { 100, 10, 0, 0, 2, 0, 0, 0 };
		public static long[] defSysL_ = new long[] { 0, STAMINA_MAX, 0, 0, 0, 0, 0, 0 };
		public static string[] defSysS_ = new string[] { "", "", "", "" };
		public static byte[][] defSysB_ = new byte[][] { new byte[0], new byte[0], new byte[0] };

		//---------------------------
		// ゲームセーブ(ストア0のレコード1+スロット)
		//---------------------------
		public static string[] defSaveP_ = new string[] { "save" };
		/** [8] エリア, [9] ステージ, [10] 街の魔女のX, [11] 魔女の向き, [15] デバッグ表示, [16] 計算式 */
		public static int[] defSaveI_ = new int[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 40, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
		/** お金, クリスタル, レベル */
		public static long[] defSaveL_ = new long[] { 0, 10, 1, 0 };
		public static string[] defSaveS_ = new string[] { "" };
		/** 進行の文字列 */
		public const int SAVES_PROGRESS = 0;
		/** 魔女のキャラクターID */
		public const int WITCH_ID = 7;
		public static byte[][] defSaveB_ = new byte[][] { new byte[0] };

		//---------------------------
		// スタミナ
		//---------------------------
		public const int STAMINA_MAX = 5;
		/** スタミナが1回復する時間(ms) */
		public const long STAMINA_RECOVER_TIME = 10 * 60 * 1000L;

		private static AppData instance_;

		public Property sysSave_;
		public Property save_;
		public static int currentSaveSlot_;

		public ResourceManager resChara_;
		public ResourceManager resEnemy_;
		public ResourceManager resCom_;
		public ResourceManager resResident_;
		public ResourceManager resEquipment_;
		public ResourceManager resSound_;
		public ResourceManager resShop_;
		public ResourceManager resSelectStage_;
		public ResourceManager resSelect_;
		public ResourceManager resBg_;
		public ResourceManager resQuest_;

		/** 持っている杖 int[]{ID, 新しいか} */
		public java.util.Vector haveWeapon_ = new java.util.Vector();

		public string[] manualTexts_;
		public static string[] talks_;
		public string[] eventMsgs_;
		public string[] characterSource_;
		public data.Character[] characters_;
		public data.AreaData[] areaData_;
		public data.ItemData[] itemData_;
		public data.EquipmentData[] equipmentData_;
		public data.QuestData[] questData_;
		public data.EventData[] eventData_;

		/** フォーム(1つずつ使い回す) */
		public FormBase frmTitle_;
		public FormBase frmSelect_;
		public FormBase frmSelectArea_;
		public FormBase frmSelectStage_;
		public FormBase frmQuest_;
		public FormBase frmEnding_;

		private System.Collections.Generic.List<int> alreadyEvents_ = new System.Collections.Generic.List<int>();
		private System.Collections.Generic.List<int> se_ = new System.Collections.Generic.List<int>();
		private int bgm_ = -1;
		private string errorLog_ = "";

		private AppData()
		{
			frmTitle_ = new TitleForm();
			frmSelect_ = new SelectForm();
			frmSelectArea_ = new SelectAreaForm();
			frmSelectStage_ = new SelectStageForm();
			frmQuest_ = new QuestForm();
			frmEnding_ = new EndingForm();
		}

		public static AppData GetInstance()
		{
			if (instance_ == null)
				instance_ = new AppData();
			return instance_;
		}

		//==============================
		// セーブ
		//==============================
		/** システムデータを読む。無ければfalse */
		public bool LoadSystem()
		{
			InitSystemSaveData();
			try {
				sysSave_.Load(RecordStore.ReadRecord(0, 0));
				return true;
			} catch (Exception e) {
				if (Config.PRINT) {
					Log.Info(e);
				}
				return false;
			}
		}

		public void InitSystemSaveData()
		{
			sysSave_ = new Property(defSysP_, defSysI_, defSysL_, defSysS_, defSysB_);
			sysSave_.lngs[SYSSAVEL_STAMINA_TIME] = JSystem.CurrentTimeMillis();
		}

		public void SaveSystem()
		{
			RecordStore.WriteRecord(0, 0, sysSave_.Save());
		}

		/** ゲームデータを読む。無ければ新しく作ってfalse */
		public bool LoadGame()
		{
			save_ = new Property(defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_);
			haveWeapon_.RemoveAllElements();
			alreadyEvents_.Clear();
			try {
				byte[] b = RecordStore.ReadRecord(0, 1 + currentSaveSlot_);
				if (b != null && b.Length > 0) {
					save_.Load(b);
					LoadProgress(save_.strs[SAVES_PROGRESS]);
					return true;
				}
			} catch (Exception e) {
				if (Config.PRINT) {
					Log.Info(e);
				}
			}
			// はじめは持っている杖を装備している
			data.Character witch = characters_[WITCH_ID];
			if (witch.equipCane_ >= 0) {
				haveWeapon_.AddElement(new int[] { witch.equipCane_, 0 });
			}
			return false;
		}

		public void SaveGame()
		{
			save_.strs[SAVES_PROGRESS] = SaveProgress();
			RecordStore.WriteRecord(0, 1 + currentSaveSlot_, save_.Save());
		}

		/** 進行(杖, キャラ, エリア, アイテム, 見たイベント)を文字列にする */
		private string SaveProgress()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < haveWeapon_.Size(); i++) {
				int[] w = (int[]) haveWeapon_.ElementAt(i);
				sb.Append("w," + w[WEAPON_ID] + "," + w[WEAPON_NEW] + "\n");
			}
			foreach (data.Character c in characters_) {
				if (c != null) {
					sb.Append("c," + c.id_ + "," + c.equipCane_ + "," + string.Join(",", c.witchExp_) + "," + string.Join(",", c.status_) + "\n");
				}
			}
			foreach (data.AreaData a in areaData_) {
				if (a == null) {
					continue;
				}
				sb.Append("a," + a.id_ + "," + (a.found_ ? 1 : 0) + "," + a.arrivalStage_ + "," + string.Join(",", a.areaDetail_) + "\n");
				for (int j = 0; j < a.GetStageNum(); j++) {
					sb.Append("s," + a.id_ + "," + j + "," + string.Join(",", a.stageDetail_[j]) + "," + string.Join(",", a.stageTotalDamage_[j]) + "\n");
				}
			}
			foreach (data.ItemData it in itemData_) {
				if (it != null) {
					sb.Append("i," + it.id_ + "," + it.state_ + "," + it.buyNum_ + "," + it.stock_ + "," + (it.new_ ? 1 : 0) + "," + it.saleNum_ + "\n");
				}
			}
			foreach (int id in alreadyEvents_) {
				sb.Append("e," + id + "\n");
			}
			return sb.ToString();
		}

		private void LoadProgress(string text)
		{
			foreach (string line in text.Split('\n')) {
				if (line.Length == 0) {
					continue;
				}
				string[] t = line.Split(',');
				int[] v = new int[t.Length - 1];
				for (int i = 0; i < v.Length; i++) {
					v[i] = int.Parse(t[i + 1]);
				}
				switch (t[0]) {
				case "w":
					haveWeapon_.AddElement(new int[] { v[0], v[1] });
					break;
				case "c":
					data.Character c = characters_[v[0]];
					c.equipCane_ = v[1];
					Array.Copy(v, 2, c.witchExp_, 0, c.witchExp_.Length);
					Array.Copy(v, 2 + c.witchExp_.Length, c.status_, 0, c.status_.Length);
					break;
				case "a":
					data.AreaData a = areaData_[v[0]];
					a.found_ = v[1] == 1;
					a.arrivalStage_ = v[2];
					Array.Copy(v, 3, a.areaDetail_, 0, a.areaDetail_.Length);
					break;
				case "s":
					int[] d = areaData_[v[0]].stageDetail_[v[1]];
					Array.Copy(v, 2, d, 0, d.Length);
					Array.Copy(v, 2 + d.Length, areaData_[v[0]].stageTotalDamage_[v[1]], 0, 2);
					break;
				case "i":
					data.ItemData it = itemData_[v[0]];
					it.state_ = v[1];
					it.buyNum_ = v[2];
					it.stock_ = v[3];
					it.new_ = v[4] == 1;
					it.saleNum_ = v[5];
					break;
				case "e":
					alreadyEvents_.Add(v[0]);
					break;
				}
			}
		}

		//==============================
		// フラグ(システムセーブの値のビット)
		//==============================
		public void FlagOn(int flag)
		{
			sysSave_.ints[SYSSAVEI_FLAG] |= flag;
		}

		public void FlagOff(int flag)
		{
			sysSave_.ints[SYSSAVEI_FLAG] &= ~flag;
		}

		public bool FlagCheck(int flag)
		{
			return (sysSave_.ints[SYSSAVEI_FLAG] & flag) != 0;
		}

		//==============================
		// リソース
		//==============================
		/** 書き込まれたリソースを捨て、次の起動でアプリのリソースを読み直す */
		public void ResourceReDownload(bool all)
		{
			for (int i = 0; i < RSFILENAMESS[1].Length; i++) {
				RecordStore.DeleteRecord(1, i);
			}
		}

		public void ResourceReDownload()
		{
			ResourceReDownload(false);
		}

		/** 各データをIDの位置に並べ直す (kind: 0=キャラ, 1=イベント, 2=エリア, 3=アイテム, 4=クエスト, 5=装備) */
		public object[] AdjustDataList(object[] list, int kind)
		{
			int max = -1;
			for (int i = 0; i < list.Length; i++) {
				max = System.Math.Max(max, GetDataId(list[i], kind));
			}
			object[] result = (object[]) Array.CreateInstance(list.GetType().GetElementType(), max + 1);
			for (int i = 0; i < list.Length; i++) {
				result[GetDataId(list[i], kind)] = list[i];
			}
			return result;
		}

		private static int GetDataId(object o, int kind)
		{
			switch (kind) {
			case 0: return ((data.Character) o).id_;
			case 1: return ((data.EventData) o).id_;
			case 2: return ((data.AreaData) o).id_;
			case 3: return ((data.ItemData) o).id_;
			case 4: return ((data.QuestData) o).id_;
			default: return ((data.EquipmentData) o).id_;
			}
		}

		//==============================
		// サウンド
		//==============================
		/** 効果音を予約する(フレームの最後に鳴らす) */
		public void PlaySe(int id)
		{
			if (!se_.Contains(id)) {
				se_.Add(id);
			}
		}

		public void PlaySeFinal()
		{
			foreach (int id in se_) {
				if (resSound_ != null && id < resSound_.sound.Length) {
					resSound_.sound[id].Play();
				}
			}
			se_.Clear();
		}

		public void PlayBgm(int id)
		{
			if (bgm_ == id || resSound_ == null) {
				return;
			}
			if (bgm_ != -1) {
				resSound_.sound[bgm_].Stop();
			}
			bgm_ = id;
			resSound_.sound[id].Play();
		}

		//==============================
		// ソフトキー
		//==============================
		/** ソフトキーが押されたときのラベルがsoftLabels_[n]か */
		public bool IsPushSoftLabel(int n)
		{
			Canvas canvas = Canvas.GetInstance();
			FormBase form = FormManager.GetInstance().GetTopForm();
			if (form == null) {
				return false;
			}
			return (canvas.CheckKeyPulse(1 << surface.GameView.KEYID_SOFT1) && form.GetSoftLabel(0) == softLabels_[n])
				|| (canvas.CheckKeyPulse(1 << surface.GameView.KEYID_SOFT2) && form.GetSoftLabel(1) == softLabels_[n]);
		}

		//==============================
		// 描画
		//==============================
		/** セブをゲージとして描く(幅をvalue/maxで切る) */
		public void DrawSeb(Graphics g, int x, int y, Seb seb, Image[] img, int frame, int value, int max)
		{
			DrawSeb(g, x, y, seb, img, frame, value, max, -1, seb.GetBoundingRect(frame)[2] * value / max);
		}

		/** セブをゲージとして描く(幅wまで。負なら切らない) */
		public void DrawSeb(Graphics g, int x, int y, Seb seb, Image[] img, int frame, int value, int max, int h, int w)
		{
			short[] r = seb.GetBoundingRect(frame);
			g.ClipRect(x + r[0], y + r[1], w < 0 ? r[2] : w, h < 0 ? r[3] : h, true);
			try {
				seb.DrawFrame(g, x, y, img, frame, -1);
			} finally {
				g.PopClip();
			}
		}

		/** セブをscale(%)で拡大縮小して描く */
		public void DrawSebScale(Graphics g, int x, int y, Seb seb, int frame, int scale)
		{
			DrawScaledSprites(g, x, y, seb, resCom_.img, frame, scale);
		}

		/** セブを幅w・高さhに拡大縮小して描く */
		public void DrawSebScale(Graphics g, int x, int y, Seb seb, int frame, int w, int h)
		{
			short[] r = seb.GetBoundingRect(frame);
			DrawScaled(g, x, y, seb, resCom_.img, frame, (float) w / r[2], (float) h / r[3]);
		}

		//==============================
		// お金・クリスタル・スタミナ
		//==============================
		public void SubMoney(int n)
		{
			save_.lngs[Def.ARRAY_LNGS_SAVE_MONEY] = System.Math.Max(0, save_.lngs[Def.ARRAY_LNGS_SAVE_MONEY] - n);
		}

		public bool CheckCrystal(int n)
		{
			return save_.lngs[1] >= n;
		}

		public void AddCrystal(int n)
		{
			save_.lngs[1] += n;
		}

		public void SubCrystal(int n)
		{
			save_.lngs[1] = System.Math.Max(0, save_.lngs[1] - n);
		}

		public long GetStamina()
		{
			return sysSave_.lngs[SYSSAVEL_STAMINA];
		}

		public void UseStamina(int n)
		{
			if (sysSave_.lngs[SYSSAVEL_STAMINA] >= GetStaminaMax()) {
				sysSave_.lngs[SYSSAVEL_STAMINA_TIME] = JSystem.CurrentTimeMillis();
			}
			sysSave_.lngs[SYSSAVEL_STAMINA] = System.Math.Max(0, sysSave_.lngs[SYSSAVEL_STAMINA] - n);
			SaveSystem();
		}

		//==============================
		// ハイスコア
		//==============================
		public long GetHighScore()
		{
			return sysSave_.lngs[SYSSAVEL_HIGHSCORE];
		}

		public long GetMoneyHighScore()
		{
			return sysSave_.lngs[SYSSAVEL_MONEY_HIGHSCORE];
		}

		/** ランキングに送ったハイスコア */
		public long GetNetHighScore()
		{
			return GetHighScore();
		}

		public long GettMoneyNetHighScore()
		{
			return GetMoneyHighScore();
		}

		//==============================
		// イベント
		//==============================
		/** 見たことのあるイベントか */
		public bool CheckAlreadyEvent(int id)
		{
			return alreadyEvents_.Contains(id);
		}

		/** イベントの会話を見せる(一度だけ) */
		public SubForm ExecEvent(int id)
		{
			if (!alreadyEvents_.Contains(id)) {
				alreadyEvents_.Add(id);
				SaveGame();
			}
			if (id >= eventData_.Length || eventData_[id] == null) {
				return null;
			}
			SubForm talk = new SubForm(SubForm.TYPE_TALK);
			talk.SetEvent(eventData_[id]);
			MyFormBase top = (MyFormBase) FormManager.GetInstance().GetTopForm();
			top.Push(talk);
			return talk;
		}

		/** スクリプトを実行する (weapon N: 杖Nを手に入れる) */
		public SubForm ExecuteScript(string script, bool save, SubForm talk, string arg, int line)
		{
			foreach (string cmd in script.Split(';')) {
				string[] t = cmd.Trim().Split(' ');
				if (t[0] == "weapon") {
					haveWeapon_.AddElement(new int[] { int.Parse(t[1]), 1 });
				}
			}
			if (save) {
				SaveGame();
			}
			return talk;
		}

		//==============================
		// 描画
		//==============================
		/** 縦の短い画面か */
		public bool IsLowAspect()
		{
			surface.GameView view = surface.GameView.GetInstance();
			return view.GetGameHeight() * 10 / view.GetGameWidth() < 15;
		}

		/** モーションの絵の番号 */
		public int GetCharaMotionFrame(int motion, int count)
		{
			return motion * 4 + (count / 4) % 4;
		}

		public int GetEnemyMotionFrame(int motion, int count)
		{
			return GetCharaMotionFrame(motion, count);
		}

		/** 人を描く(scaleは%) */
		public void DrawScaledHuman(Graphics g, int x, int y, int bodySet, int frame, int charId, int scale)
		{
			ResourceManager res = charId == WITCH_ID ? resChara_ : resEnemy_;
			Seb seb = res.seb[bodySet % res.seb.Length];
			DrawScaledSprites(g, x, y, seb, res.img, frame % seb.GetMaxFrame(), scale);
		}

		/** セブを拡大縮小して描く(scaleは%) */
		public void DrawScaledSprites(Graphics g, int x, int y, Seb seb, Image[] img, int frame, int scale)
		{
			DrawScaled(g, x, y, seb, img, frame, scale / 100f, scale / 100f);
		}

		/** セブを(x, y)を中心に横sx・縦sy倍して描く */
		private void DrawScaled(Graphics g, int x, int y, Seb seb, Image[] img, int frame, float sx, float sy)
		{
			Matrix old = g.GetMatrix(null);
			Matrix m = g.GetMatrix(null);
			m.PostScale(sx, sy, x, y);
			g.SetMatrix(m);
			try {
				seb.DrawFrame(g, x, y, img, frame, -1);
			} finally {
				g.SetMatrix(old);
			}
		}

		/** 数字を描く(絵が無いので文字で) */
		public void DrawNumImage(Graphics g, int seb, long num, int x, int y)
		{
			DrawNumImage(g, seb, num, x, y, 0, 1);
		}

		public void DrawNumImage(Graphics g, int seb, long num, int x, int y, int space, int anchor)
		{
			g.DrawString(string.Empty + num, x, y, anchor);
		}

		/** 吹き出し */
		public void DrawFukidashi(Graphics g, int x, int y, int id, int frame)
		{
			g.DrawString(talks_[id].Trim(), x, y, 34);
		}

		/** HPなどのゲージ */
		public void DrawGauge(Graphics g, int x, int y, int w, int value, int max, int attribute)
		{
			g.SetColor(COLOR_FONT_BLACK);
			g.FillRect(x, y, w, 3);
			g.SetColor(attribute == 0 ? COLOR_TEXT_RED : (attribute == 1 ? COLOR_AQUA : COLOR_WHITE));
			g.FillRect(x, y, w * Clamp(value, 0, max) / System.Math.Max(1, max), 3);
		}

		/** 上のバー(お金, スタミナ; クエスト中はHPとMP) */
		public void DrawTopBar(Graphics g, bool money, bool stamina)
		{
			g.SetColor(COLOR_WHITE);
			if (money) {
				g.DrawString(MyFormBase.YEN(save_.lngs[Def.ARRAY_LNGS_SAVE_MONEY]), 4, 4, 1);
			}
			if (stamina) {
				g.DrawString("スタミナ " + GetStamina() + "/" + GetStaminaMax(), 236, 4, 4);
			}
		}

		public void DrawTopBar(Graphics g, bool money, bool stamina, int hp, int mp)
		{
			DrawTopBar(g, money, stamina);
			data.Character witch = characters_[WITCH_ID];
			g.DrawString("HP " + hp + "/" + witch.GetStatus(Def.STATUS_MAXHP) + " MP " + mp + "/" + witch.GetStatus(Def.STATUS_MAXMP), 4, 18, 1);
		}

		/** レベルとお金 */
		public void DrawStatusBar(Graphics g, int x, int y)
		{
			g.SetColor(COLOR_WHITE);
			g.DrawString("Lv" + save_.lngs[2] + " " + MyFormBase.YEN(save_.lngs[Def.ARRAY_LNGS_SAVE_MONEY]), x, y, 1);
		}

		/** クリスタルの数 */
		public void DrawCrystalBar(Graphics g, int x, int y)
		{
			g.SetColor(COLOR_WHITE);
			g.DrawString("クリスタル " + save_.lngs[1], x, y, 1);
		}

		/** ハイスコア */
		public void DrawScoreBar(Graphics g, int x, int y)
		{
			g.SetColor(COLOR_WHITE);
			g.DrawString("ハイスコア " + GetHighScore(), x - 4, y, 4);
		}

		/** 240x240の枠の真ん中に窓を描く */
		public void DrawWindow(Graphics g, int w, int h, int type, string title)
		{
			int x = (240 - w) / 2, y = (240 - h) / 2;
			g.SetColor(COLOR_FONT_BLACK);
			g.FillRect(x, y, w, h);
			g.SetColor(COLOR_WHITE);
			g.DrawString(title, x + w / 2, y + 4, 2);
		}

		/** コマンドを描き, その矩形を返す */
		public int[] DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor, MyFormBase form, int loopCounter)
		{
			Font font = g.GetFont(null);
			int w = font.StringWidth(str) + margin * 2, h = 12 + margin * 2;
			if ((anchor & 2) != 0) {
				x -= w / 2;
			} else if ((anchor & 4) != 0) {
				x -= w;
			}
			g.SetColor(active ? COLOR_WHITE : COLOR_FONT_BLACK);
			g.DrawString((cursor && (loopCounter / 8) % 2 == 0 ? "▶" : string.Empty) + str, x + margin, y + margin, 1);
			return new int[] { x, y, w, h };
		}

		//==============================
		// 時間経過
		//==============================
		public long GetStaminaMax()
		{
			return STAMINA_MAX;
		}

		/** 経過した時間でスタミナを回復する */
		public void RealTimeProcess()
		{
			if (sysSave_ == null) {
				return;
			}
			long now = JSystem.CurrentTimeMillis();
			long[] l = sysSave_.lngs;
			if (l[SYSSAVEL_STAMINA] >= GetStaminaMax() || now < l[SYSSAVEL_STAMINA_TIME]) {
				l[SYSSAVEL_STAMINA_TIME] = now;
				return;
			}
			long n = (now - l[SYSSAVEL_STAMINA_TIME]) / STAMINA_RECOVER_TIME;
			if (n > 0) {
				l[SYSSAVEL_STAMINA] = System.Math.Min(GetStaminaMax(), l[SYSSAVEL_STAMINA] + n);
				l[SYSSAVEL_STAMINA_TIME] += n * STAMINA_RECOVER_TIME;
			}
		}

		//==============================
		// エラーログ
		//==============================
		public void AddErrorLog(string text)
		{
			errorLog_ += text;
		}

		public string GetErrorLog()
		{
			return errorLog_;
		}

		//==============================
		// 数値
		//==============================
		public static int Clamp(int v, int min, int max)
		{
			return v < min ? min : (v > max ? max : v);
		}

		public static int ClampMax(int v, int max)
		{
			return v > max ? max : v;
		}

		public static float Clamp(float v, float min, float max)
		{
			return v < min ? min : (v > max ? max : v);
		}

		public static float ClampMax(float v, float max)
		{
			return v > max ? max : v;
		}

		public static float ClampMin(float v, float min)
		{
			return v < min ? min : v;
		}

		public static int ClampMin(int v, int min)
		{
			return v < min ? min : v;
		}

		public static long ClampMax(long v, long max)
		{
			return v > max ? max : v;
		}

		public static long ClampMin(long v, long min)
		{
			return v < min ? min : v;
		}

		public static int Random(int n)
		{
			return Util.Random(n);
		}

		public int[] IntegerVectorToIntAry(java.util.Vector v)
		{
			return Util.IntegerVectorToIntAry(v);
		}

		//==============================
		// 探索(クエスト)
		//==============================
		public int exploreArea_;
		public int exploreStage_;
		/** 1 開始, 2 探索・戦闘, 5 宝箱, 6 ゲームオーバー, 7 クリア */
		public int exploreMode_;
		/** 進んだ距離(ドット) */
		public int explorePos_;
		/** ステージの敵の数 */
		public int exploreEnemy_;
		/** 0番が魔女, 続いて敵, 宝箱 */
		public Vector<ObjectBase> exploreObjects_ = new Vector<ObjectBase>();
		/** 飛んでいる魔法(Magics) */
		public Vector magics_ = new Vector();
		/** ダメージ表示 int[]{x, y, ダメージ, フレーム, ずれ, 数字の種類, ボーナス, ボーナスの小数} */
		public Vector damage_ = new Vector();
		/** 敵が落としたお金 int[]{x, y, 金額, フレーム, 高さ, -, 距離, スクロール, 絵} */
		public Vector enemyGift_ = new Vector();
		/** 宝箱の中身 int[]{x, y, 種類, 数, フレーム, 横, 高さ, -, 絵} */
		public Vector treasureaGift_ = new Vector();

		/** 探索を始める: 魔女とステージの敵, 終わりの宝箱を置く */
		public void StartExplore(int area, int stage)
		{
			exploreArea_ = area;
			exploreStage_ = stage;
			exploreMode_ = 1;
			explorePos_ = 0;
			exploreObjects_.RemoveAllElements();
			exploreObjects_.AddElement(new Witch());
			AreaData a = areaData_[area];
			bool boss = false;
			foreach (QuestData q in a.events_[stage]) {
				exploreObjects_.AddElement(new Enemy(q));
				boss |= q.type_ == 2;
			}
			exploreEnemy_ = a.events_[stage].Length;
			exploreObjects_.AddElement(new Gift(a.treasure_[stage][0], a.treasure_[stage][1], a.GetExploreLength(stage)));
			if (boss) {
				// ボスを倒すとクリアになる印
				exploreObjects_.AddElement(new Gift(2, 0, 0));
			}
		}

		/** 探索を終える: 次のステージかエリアを見つけ, ハイスコアを更新してセーブする */
		public void endExplore(int area, int stage)
		{
			AreaData a = areaData_[area];
			if (stage + 1 < a.GetStageNum()) {
				a.arrivalStage_ = Math.Max(a.arrivalStage_, stage + 2);
			} else if (area + 1 < areaData_.Length) {
				areaData_[area + 1].Find();
			}
			string where = a.name_ + " " + (stage + 1);
			if (sysSave_.lngs[SYSSAVEL_HIGHSCORE] < QuestForm.logTotalDamage_) {
				sysSave_.lngs[SYSSAVEL_HIGHSCORE] = QuestForm.logTotalDamage_;
				sysSave_.strs[0] = where;
				system.lobi.MyLobi.GetInstance().SendScore();
			}
			int money = ((QuestForm) frmQuest_).addMoney_;
			if (sysSave_.lngs[SYSSAVEL_MONEY_HIGHSCORE] < money) {
				sysSave_.lngs[SYSSAVEL_MONEY_HIGHSCORE] = money;
				sysSave_.strs[1] = where;
			}
			SaveGame();
			SaveSystem();
		}

		/** 魔法の大きさ(ドット) */
		public int GetattackSize(int status)
		{
			return Clamp(20 + status * 2, 20, 64);
		}

		/** 撃った魔法をまた撃てるまでのフレーム数 */
		public int GetattackWait(int size)
		{
			return size / 2;
		}
	}
}
