// Stand-in for the maker's framework (kairo.unity.ui): a font of fixed-width characters.
namespace kairo.unity.ui {
	public class Font {
		/** 全角文字の幅(ASCIIと半角カナはこの半分) */
		internal const int FULL_WIDTH = 12;
		internal const int HALF_WIDTH = 6;
		internal const int HEIGHT = 12;

		public Font() {
		}
		public int StringWidth(string str) {
			if (str == null) {
				return 0;
			}
			int w = 0;
			foreach (char c in str) {
				w += (c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F)) ? HALF_WIDTH : FULL_WIDTH;
			}
			return w;
		}
		public float StringWidthF(string str) {
			return StringWidth(str);
		}
	}
}
