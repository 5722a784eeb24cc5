// Stand-in for the outside text-input panel (panel): the native text input, answered by the host.
namespace panel {
	using System;
	using System.Collections.Generic;
	using kairo.unity.ui;

	/** 文字入力パネル。Show() はホストが積んだ文字列を返し、なければ null(キャンセル)を返す。 */
	public class MainPanel {
		private static Queue<string> texts_ = new Queue<string>();
		/** ホストへの通知(タイトル, 初期の文字列, 答え): 答えた各入力ごとに呼ばれる。答えが null ならキャンセル */
		public static Action<string, string, string> Shown;

		private string title_;
		private string text_;
		private int maxLength_;

		public MainPanel() {
		}
		public MainPanel(string title, string text, int maxLength) {
			title_ = title;
			text_ = text;
			maxLength_ = maxLength;
		}
		/** 次の入力の答えを積む(ホスト用) */
		public static void QueueText(string text) {
			lock (texts_) {
				texts_.Enqueue(text);
			}
		}
		/** 入力された文字列(最大文字数まで)を返す。キャンセルなら null */
		public string Show(Canvas canvas) {
			string answer = null;
			lock (texts_) {
				if (texts_.Count > 0) {
					answer = texts_.Dequeue();
				}
			}
			if (answer != null && maxLength_ > 0 && answer.Length > maxLength_) {
				answer = answer.Substring(0, maxLength_);
			}
			Action<string, string, string> shown = Shown;
			if (shown != null) {
				shown(title_, text_, answer);
			}
			return answer;
		}
	}
}
