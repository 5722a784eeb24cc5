// Stand-in for the maker's framework: a 2D affine matrix (x' = a*x + b*y + tx, y' = c*x + d*y + ty).
// In kairo.unity.ui because src/surface/TouchEffect.cs uses it with only kairo.unity.ui among the kairo namespaces.
namespace kairo.unity.ui {
	public class Matrix {
		private float a_ = 1, b_, tx_;
		private float c_, d_ = 1, ty_;

		public Matrix() {
		}
		/** (px, py)を中心に拡大を後から掛ける */
		public void PostScale(float sx, float sy, float px, float py) {
			a_ *= sx;
			b_ *= sx;
			tx_ = sx * (tx_ - px) + px;
			c_ *= sy;
			d_ *= sy;
			ty_ = sy * (ty_ - py) + py;
		}
		public void PostTranslate(float dx, float dy) {
			tx_ += dx;
			ty_ += dy;
		}
		internal void Set(Matrix m) {
			if (m == null) {
				m = new Matrix();
			}
			a_ = m.a_; b_ = m.b_; tx_ = m.tx_;
			c_ = m.c_; d_ = m.d_; ty_ = m.ty_;
		}
	}
}
