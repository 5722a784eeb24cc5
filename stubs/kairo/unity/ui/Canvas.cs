// Stand-in for the maker's framework (kairo.unity.ui): the canvas, with the key state of each frame.
namespace kairo.unity.ui {
	using kairo.unity.surface;

	public class Canvas {
		private static Canvas instance_;
		private object lock_ = new object();
		private int held_;			// 押されているキー
		private int pendDown_;		// 次のフレームで押すキー
		private int pendUp_;		// 次のフレームで離すキー
		private int pendClick_;		// 次のフレームだけ押されるキー
		private int state_;
		private int pulse_;
		private int repeat_;
		private int[] holdFrames_ = new int[32];
		private int repeatInterval_ = 10;
		private int doubleInterval_ = 4;
		private SurfaceManagerBase surfaceManager_;
		private bool fullscreen_;
		private int background_;
		private bool linearFilter_ = true;

		public static Canvas GetInstance() {
			if (instance_ == null) {
				instance_ = new Canvas();
			}
			return instance_;
		}

		// --- キー(ビット 1 << KEYID) ---
		public bool CheckKeyState(int key) {
			return (state_ & key) != 0;
		}
		public bool CheckKeyPulse(int key) {
			return (pulse_ & key) != 0;
		}
		public bool CheckKeyRepeat(int key) {
			return (repeat_ & key) != 0;
		}
		public int GetKeypadState() {
			return state_;
		}
		/** 次のフレームで一度だけ押されたことにする */
		public void KeyClick(int key) {
			lock (lock_) {
				pendClick_ |= key;
			}
		}
		public void KeyDown(int key, bool down) {
			lock (lock_) {
				pendDown_ |= key;
				pendUp_ &= ~key;
			}
		}
		public void KeyUp(int key) {
			lock (lock_) {
				pendUp_ |= key;
				pendDown_ &= ~key;
			}
		}
		/** キーの状態を確定し直す(押下中のキーをパルスにしない) */
		public void DecideKeyState() {
			pulse_ = 0;
			repeat_ = 0;
		}
		public void SetKeyRepeatInterval(int frames) {
			repeatInterval_ = frames;
		}
		public void SetKeyDoubleInterval(int frames) {
			doubleInterval_ = frames;
		}
		/** フレームの始めに、溜まったキー入力を確定する */
		public void LatchKeys() {
			lock (lock_) {
				int held = (held_ | pendDown_) & ~pendUp_;
				pulse_ = (held & ~held_) | pendClick_;
				state_ = held | pendClick_;
				held_ = held;
				pendDown_ = pendUp_ = pendClick_ = 0;
			}
			repeat_ = pulse_;
			for (int i = 0; i < 32; i++) {
				if ((held_ & (1 << i)) == 0) {
					holdFrames_[i] = 0;
				} else if (++holdFrames_[i] > 1 && repeatInterval_ > 0 && (holdFrames_[i] - 1) % repeatInterval_ == 0) {
					repeat_ |= 1 << i;
				}
			}
		}

		// --- 画面 ---
		public void SetSurfaceManager(SurfaceManagerBase manager) {
			surfaceManager_ = manager;
		}
		public SurfaceManagerBase GetSurfaceManager() {
			return surfaceManager_;
		}
		public int GetWidth2() {
			return IApplication.GetCurrentApp().GetWidth();
		}
		public int GetHeight2() {
			return IApplication.GetCurrentApp().GetHeight();
		}
		public bool IsGetStatusBarHeight() {
			return true;
		}
		public int GetStatusBarHeight() {
			return 0;
		}
		public bool IsGetStatusBarPosition() {
			return true;
		}
		public int GetStatusBarPosition() {
			return 0;
		}
		public bool IsFullscreen() {
			return fullscreen_;
		}
		public void Fullscreen(bool full) {
			fullscreen_ = full;
		}
		public void SetBackground(int color) {
			background_ = color;
		}
		public void SetLinearFilterEnable(bool enable) {
			linearFilter_ = enable;
		}
		public void UpdateAdMobView() {
		}
		public static void Vibrator(int ms) {
		}
		public static void OpenBrowser(string url) {
		}
	}

	public class KeyEvent {
		private int keyCode_;
		private int repeatCount_;

		public int GetKeyCode() {
			return keyCode_;
		}
		public int GetRepeatCount() {
			return repeatCount_;
		}
	}
}
