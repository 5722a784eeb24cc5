using System;
using java.lang;
using kairo.common.cfg;
using kairo.unity.form;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;
using form;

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
		public const int FORMID_QUEST = 7;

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
		public const int RESSOUND_SE_BUTTON = 20;
		/** ループ再生するサウンド(BGM) */
		public static int[] BGM = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18 };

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
		public const int SYSSAVEL_BOOT_COUNT = 7;
		public static string[] defSysP_ = new string[] { "sys" };
		public static int[] defSysI_ = new int[] { 100, 10, 0, 0, 2, 0, 0, 0 };
		public static long[] defSysL_ = new long[] { 0, STAMINA_MAX, 0, 0, 0, 0, 0, 0 };
		public static string[] defSysS_ = new string[] { "", "", "", "" };
		public static byte[][] defSysB_ = new byte[][] { new byte[0], new byte[0], new byte[0] };

		//---------------------------
		// ゲームセーブ(ストア0のレコード1+スロット)
		//---------------------------
		public static string[] defSaveP_ = new string[] { "save" };
		public static int[] defSaveI_ = new int[20];
		/** お金, クリスタル, レベル */
		public static long[] defSaveL_ = new long[] { 0, 10, 1, 0 };
		public static string[] defSaveS_ = new string[] { "" };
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

		private System.Collections.Generic.List<int> se_ = new System.Collections.Generic.List<int>();
		private int bgm_ = -1;
		private string errorLog_ = "";

		private AppData()
		{
			frmTitle_ = new TitleForm();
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
			try {
				byte[] b = RecordStore.ReadRecord(0, 1 + currentSaveSlot_);
				if (b != null && b.Length > 0) {
					save_.Load(b);
					return true;
				}
			} catch (Exception e) {
				if (Config.PRINT) {
					Log.Info(e);
				}
			}
			return false;
		}

		public void SaveGame()
		{
			RecordStore.WriteRecord(0, 1 + currentSaveSlot_, save_.Save());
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
			return (canvas.CheckKeyPulse(1 << 21) && form.GetSoftLabel(0) == softLabels_[n])
				|| (canvas.CheckKeyPulse(1 << 22) && form.GetSoftLabel(1) == softLabels_[n]);
		}

		//==============================
		// 描画
		//==============================
		/** セブをゲージとして描く(幅をvalue/maxで切る) */
		public void DrawSeb(Graphics g, int x, int y, Seb seb, Image[] img, int frame, int value, int max)
		{
			short[] r = seb.GetBoundingRect(frame);
			g.ClipRect(x + r[0], y + r[1], r[2] * value / max, r[3], true);
			try {
				seb.DrawFrame(g, x, y, img, frame, -1);
			} finally {
				g.PopClip();
			}
		}

		/** セブを幅w・高さhに拡大縮小して描く */
		public void DrawSebScale(Graphics g, int x, int y, Seb seb, int frame, int w, int h)
		{
			short[] r = seb.GetBoundingRect(frame);
			Matrix old = g.GetMatrix(null);
			Matrix m = g.GetMatrix(null);
			m.PostScale((float) w / r[2], (float) h / r[3], x, y);
			g.SetMatrix(m);
			try {
				seb.DrawFrame(g, x, y, resCom_.img, frame, -1);
			} finally {
				g.SetMatrix(old);
			}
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
	}
}
