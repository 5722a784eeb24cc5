using System;
using java.lang;
using kairo.unity.surface;
using kairo.unity.ui;
using main;
using surface;

namespace form
{
	//==============================
	// <T>サブフォーム(会話・ダイアログ・設定・規約).</T>
	//==============================
	public class SubForm : MyFormBase
	{
		public const int TYPE_TALK = 0;
		public const int TYPE_MESSAGE = 1;
		public const int TYPE_TOWN = 2;		// 街に戻るか
		public const int TYPE_STAMINA = 3;		// クリスタルでスタミナを回復するか
		public const int TYPE_CONFIG = 5;
		public const int TYPE_KIYAKU = 11;
		/** 会話のタッチを受け付けない時間(ms) */
		public const long TOUCH_INVALID_TIME = 1000;

		/** 利用規約 */
		private static string KIYAKU_TEXT = "利用規約<br><br>本アプリをご利用いただくには<br>利用規約への同意が必要です。<br>ゲームの進行データは<br>この端末に保存されます。";
		/** 画面の向き */
		private static string[] ORIENTATIONS = new string[] { "通常", "上下反転" };

		public int type_;
		public int humanCharaIndex_;		//会話の登場キャラ
		public int wait_;					//入力を受け付けるまでの待ち
		public long touchInvalidTime_;	//タッチ無効の開始時刻
		private string text_;
		private string commandText_;
		private data.EventData event_;
		private int page_;
		private string[] commands_;
		private int cursor_;

		public SubForm() : this(TYPE_TALK)
		{
		}

		public SubForm(int type) : base(AppData.FORMID_SUB)
		{
			type_ = type;
			humanCharaIndex_ = -1;
		}

		public override string ToString()
		{
			return "SubForm:" + type_;
		}

		public override bool Init()
		{
			base.Init();
			cursor_ = 0;
			page_ = 0;
			wait_ = 0;
			if (type_ == TYPE_KIYAKU) {
				text_ = KIYAKU_TEXT;
				commandText_ = "同意する\t同意しない";
			} else if (type_ == TYPE_CONFIG) {
				text_ = "設定";
				SetConfigCommands();
			}
			if (commandText_ != null) {
				commands_ = LT(commandText_).Split('\t');
			}
			SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[0]);
			return true;
		}

		/** 設定の項目(画面の向き, 購入の復元, 閉じる) */
		private void SetConfigCommands()
		{
			int o = apdat_.sysSave_.ints[AppData.SYSSAVEI_SCREEN_ORIENTATION];
			commandText_ = "画面の向き：" + ORIENTATIONS[o % ORIENTATIONS.Length] + "\t購入の復元\t閉じる";
		}

		/** メッセージ(OKで閉じる) */
		public static SubForm MakeDialog(string text)
		{
			return MakeDialog(TYPE_MESSAGE, text, LT("OK"));
		}

		/** コマンドをタブ区切りで持つダイアログ */
		public static SubForm MakeDialog(int type, string text, string commands)
		{
			SubForm f = new SubForm(type);
			f.text_ = text;
			f.commandText_ = commands;
			return f;
		}

		/** 会話にするイベント */
		public void SetEvent(data.EventData e)
		{
			event_ = e;
			humanCharaIndex_ = e.chara_;
		}

		/** メニュー型のサブフォームか */
		public bool IsMenu()
		{
			return false;
		}

		public override bool Update()
		{
			base.Update();
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
			if (wait_ > 0) {
				wait_--;
				return true;
			}
			if (type_ == TYPE_TALK) {
				if (!canvas_.CheckKeyPulse(1 << GameView.KEYID_SELECT)) {
					return true;
				}
				apdat_.PlaySe(AppData.RESSOUND_SE_BUTTON);
				if (++page_ < event_.msgs_.Length) {
					return true;
				}
				result_ = 1;
				return Pop();
			}
			if (canvas_.CheckKeyRepeat((1 << GameView.KEYID_UP) | (1 << GameView.KEYID_LEFT))) {
				cursor_ = (cursor_ + commands_.Length - 1) % commands_.Length;
			}
			if (canvas_.CheckKeyRepeat((1 << GameView.KEYID_DOWN) | (1 << GameView.KEYID_RIGHT))) {
				cursor_ = (cursor_ + 1) % commands_.Length;
			}
			if (!canvas_.CheckKeyPulse(1 << GameView.KEYID_SELECT)) {
				return true;
			}
			apdat_.PlaySe(AppData.RESSOUND_SE_BUTTON);
			switch (type_) {
			case TYPE_KIYAKU:
				if (cursor_ != 0) {
					// 同意しなければ使えない
					return formMan_.RemoveAllForms();
				}
				apdat_.sysSave_.ints[AppData.SYSSAVEI_AGREE_KIYAKU] = 1;
				apdat_.SaveSystem();
				break;
			case TYPE_TOWN:
				if (cursor_ == 0) {
					apdat_.save_.ints[10] = 40;
					apdat_.save_.ints[11] = 0;
					return formMan_.ChangeCurrentForm(apdat_.frmSelect_);
				}
				break;
			case TYPE_STAMINA:
				if (cursor_ == 0) {
					apdat_.SubCrystal(AppData.NEED_CRYSTAL);
					apdat_.sysSave_.lngs[AppData.SYSSAVEL_STAMINA] = apdat_.GetStaminaMax();
					apdat_.SaveGame();
					apdat_.SaveSystem();
				}
				break;
			case TYPE_CONFIG:
				if (cursor_ == 0) {
					int[] ints = apdat_.sysSave_.ints;
					ints[AppData.SYSSAVEI_SCREEN_ORIENTATION] = (ints[AppData.SYSSAVEI_SCREEN_ORIENTATION] + 1) % ORIENTATIONS.Length;
					apdat_.SaveSystem();
					app_.SetOrientation(ints[AppData.SYSSAVEI_SCREEN_ORIENTATION]);
					SetConfigCommands();
					commands_ = LT(commandText_).Split('\t');
					return true;
				}
				if (cursor_ == 1) {
					return Push(new system.form.RestoreForm(null));
				}
				break;
			}
			result_ = cursor_ + 1;
			return Pop();
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			int w = view_.GetGameWidth();
			int h = view_.GetGameHeight();
			g.SetColor(0, 0, 0);
			g.SetRenderMode(1, 160, 96);
			g.FillRect(0, 0, w, h);
			g.SetRenderMode();
			if (type_ == TYPE_TALK) {
				DrawTalk(g, w, h);
				return;
			}
			g.SetColor(255, 255, 255);
			g.FillRect(10, 40, w - 20, h - 80);
			TextLayout.Draw(g, LT(text_), 20, 50, w - 40, h - 100 - commands_.Length * 30, AppData.COLOR_FONT_BLACK, 0, 1);
			g.SetColor(0, 0, 0);
			for (int i = 0; i < commands_.Length; i++) {
				int y = h - 70 - (commands_.Length - 1 - i) * 30;
				GameView.AddTouch(g, GameView.ID_DLGCMD, 40, y, w - 80, 24, GameView.VALUE_SELECT | i);
				g.DrawString((i == cursor_ ? "▶" : "　") + commands_[i], 50, y + 4);
			}
		}

		/** 会話: 下の窓に名前とメッセージ、その上に登場キャラ。どこをタッチしても次へ */
		private void DrawTalk(Graphics g, int w, int h)
		{
			int y = h - 100;
			apdat_.resCom_.DrawSeb(g, 0, h, 33, 0);
			if (humanCharaIndex_ >= 0) {
				apdat_.DrawScaledHuman(g, 40, y, AppData.BODYSET_WALK, apdat_.GetCharaMotionFrame(0, loopCounter_), humanCharaIndex_, 200);
			}
			string name = event_.name_;
			if (name.Length == 0 && humanCharaIndex_ >= 0) {
				name = apdat_.characters_[humanCharaIndex_].name_;
			}
			g.SetColor(AppData.COLOR_TEXT_SKYBLIE);
			g.DrawString(name, 8, y + 4);
			TextLayout.Draw(g, apdat_.eventMsgs_[event_.msgs_[page_]].Trim(), 8, y + 22, w - 16, 60, AppData.COLOR_WHITE, 0, 1);
			if (JSystem.CurrentTimeMillis() - touchInvalidTime_ >= TOUCH_INVALID_TIME) {
				GameView.AddTouch(g, GameView.ID_KEYCLICK, 0, 0, w, h, GameView.KEYID_SELECT);
			}
		}

		public override void SetTouchValue(int type, int value)
		{
			if ((type & 0xffff0000) == GameView.VALUE_SELECT) {
				cursor_ = value;
			}
		}

		public override int GetTouchValue(int type, int index)
		{
			if ((type & 0xffff0000) == GameView.VALUE_SELECT) {
				return cursor_;
			}
			return base.GetTouchValue(type, index);
		}
	}
}
