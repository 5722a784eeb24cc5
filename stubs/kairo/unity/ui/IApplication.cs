// Stand-in for the maker's framework (kairo.unity.ui): the application, driven one frame at a time by the host.
namespace kairo.unity.ui {
	using kairo.unity.form;
	using kairo.unity.surface;

	public abstract class IApplication {
		private static IApplication current_;
		private int width_ = 480;
		private int height_ = 800;
		private float scaleRatio_ = 200;
		private int orientation_;
		private bool layout_;
		private bool terminated_;
		private Graphics g_ = new Graphics();

		protected IApplication() {
			current_ = this;
		}
		public static IApplication GetCurrentApp() {
			return current_;
		}
		/** アプリの開始(一度だけ) */
		public abstract void Start();
		public abstract FormManagerBase GetFormManager();

		/** 画面サイズ(ピクセル)と表示倍率(%) */
		public void SetScreen(int width, int height, float scaleRatio) {
			width_ = width;
			height_ = height;
			scaleRatio_ = scaleRatio;
			layout_ = false;
		}
		public int GetWidth() {
			return width_;
		}
		public int GetHeight() {
			return height_;
		}
		public float GetScaleRatio(bool pad) {
			return scaleRatio_;
		}
		public bool IsSide() {
			return false;
		}
		public int[] GetViewport() {
			return new int[] { (int) (width_ * 100 / scaleRatio_), (int) (height_ * 100 / scaleRatio_) };
		}
		public void SetOrientation(int orientation) {
			orientation_ = orientation;
		}
		public void Terminate() {
			terminated_ = true;
		}
		public bool IsEnded() {
			return terminated_ || GetFormManager().IsEnded();
		}
		/** 最後のフレームの描画 */
		public Graphics GetGraphics() {
			return g_;
		}

		/** 1フレーム: キーを確定し、フォームを更新し、各サーフェースを描いて、タッチを配る */
		public void Frame() {
			if (IsEnded()) {
				return;
			}
			Canvas canvas = Canvas.GetInstance();
			SurfaceManagerBase manager = canvas.GetSurfaceManager();
			if (!layout_ && manager != null && GetFormManager().GetFormsNum() > 0) {
				manager.AdjustSurfaceLayout();
				layout_ = true;
			}
			canvas.LatchKeys();
			GetFormManager().Update();
			if (IsEnded() || manager == null) {
				return;
			}
			g_.BeginFrame();
			manager.Draw(g_);
			foreach (SurfaceBase s in manager.GetSurfaces()) {
				s.ProcessTouches();
			}
		}
	}
}
