// Stand-in for the maker's framework (kairo.unity.ui): text laid out in a box. It records each line it would draw.
namespace kairo.unity.ui {
	using System.Collections.Generic;

	public class TextLayout {
		public TextLayout() {
		}
		/**
		 * textを(x, y, w, h)の枠に、改行("\n"か"<br>")と幅wの折り返しで並べる。
		 * anchorは Graphics.DrawString と同じ(1=左 2=中央 4=右, 32=上下中央)。color と flags、色の指定は描かないので使わない。
		 */
		public static void Draw(Graphics g, string text, int x, int y, int w, int h, int color, int flags, int anchor) {
			if (string.IsNullOrEmpty(text)) {
				return;
			}
			Font font = g.GetFont(null);
			List<string> lines = new List<string>();
			// 色の指定(<co=rrggbb>…</co>)は描かないので外す
			text = System.Text.RegularExpressions.Regex.Replace(text, "</?co[^>]*>", string.Empty);
			foreach (string line in text.Replace("<br>", "\n").Split('\n')) {
				string rest = line;
				while (w > 0 && rest.Length > 1 && font.StringWidth(rest) > w) {
					int n = 1;
					while (n < rest.Length && font.StringWidth(rest.Substring(0, n + 1)) <= w) {
						n++;
					}
					lines.Add(rest.Substring(0, n));
					rest = rest.Substring(n);
				}
				lines.Add(rest);
			}
			float top = y;
			if ((anchor & 32) != 0) {
				top += (h - lines.Count * Font.HEIGHT) / 2f;
			}
			foreach (string line in lines) {
				int lw = font.StringWidth(line);
				float left = x;
				if ((anchor & 2) != 0) {
					left += (w - lw) / 2f;
				} else if ((anchor & 4) != 0) {
					left += w - lw;
				}
				g.Record(line, left, top);
				top += Font.HEIGHT;
			}
		}
	}
}
