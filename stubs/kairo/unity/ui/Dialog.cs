// Stand-in for the maker's framework (kairo.unity.ui): the native dialog, answered by the host.
namespace kairo.unity.ui {
	using System;
	using System.Collections.Generic;

	/**
	 * ネイティブのダイアログ。Show() はホストが積んだ答えを返し、なければ既定の答え(キャンセル側)を返す。
	 * 種類: 0 お知らせ, 1 警告, 2 エラー(この3つはOKボタンだけ), 3 はい/いいえ, 4 はい/いいえ/キャンセル。
	 * 答え(押されたボタン): 1 OK, 2 キャンセル, 4 はい, 8 いいえ。
	 */
	public class Dialog {
		public const int DIALOG_YESNO = 3;
		public const int DIALOG_YESNOCANCEL = 4;

		public const int BUTTON_OK = 1;
		public const int BUTTON_CANCEL = 2;
		public const int BUTTON_NO = 8;

		private static Queue<int> answers_ = new Queue<int>();
		/** ホストへの通知(タイトル, 本文, 答え): 答えた各ダイアログごとに呼ばれる */
		public static Action<string, string, int> Shown;

		private int type_;
		private string title_;
		private string text_ = "";

		public Dialog(int type, string title) {
			type_ = type;
			title_ = title;
		}
		public void SetText(string text) {
			text_ = text;
		}
		/** 次のダイアログの答えを積む(ホスト用) */
		public static void QueueAnswer(int answer) {
			lock (answers_) {
				answers_.Enqueue(answer);
			}
		}
		/** 表示して、押されたボタンを返す */
		public int Show() {
			int answer;
			lock (answers_) {
				answer = answers_.Count > 0 ? answers_.Dequeue() : DefaultAnswer(type_);
			}
			Action<string, string, int> shown = Shown;
			if (shown != null) {
				shown(title_, text_, answer);
			}
			return answer;
		}
		/** 答えがないとき: はい/いいえは「いいえ」、キャンセル付きは「キャンセル」、ほかは「OK」 */
		private static int DefaultAnswer(int type) {
			if (type == DIALOG_YESNO) {
				return BUTTON_NO;
			}
			if (type == DIALOG_YESNOCANCEL) {
				return BUTTON_CANCEL;
			}
			return BUTTON_OK;
		}
	}
}
