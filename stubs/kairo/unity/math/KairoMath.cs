// Stand-in for the maker's framework (kairo.unity.math): math helpers.
namespace kairo.unity.math {
	public class KairoMath {
		/** 2つの矩形(x, y, w, h)が重なるか */
		public static bool CheckHitRect(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2) {
			return x1 < x2 + w2 && x2 < x1 + w1 && y1 < y2 + h2 && y2 < y1 + h1;
		}
	}
}
