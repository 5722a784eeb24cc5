// Stand-in for the maker's framework (kairo.unity.surface): surfaces, touch components and touch events.
namespace kairo.unity.surface {
	using System.Collections.Generic;
	using kairo.unity.form;
	using kairo.unity.ui;

	public class TouchOption {
		public int flag;
		public int[] args;
		public int[] margin;
		public int[] dragCell;		// x, y, w, h, 横のセル数, 縦のセル数
		public int dragGridH;
		public int collisionBits;
		public int[] extendValues;
		public int[] keys;

		public static TouchOption Create() {
			return new TouchOption();
		}
		public static TouchOption Create(int flag) {
			TouchOption opt = new TouchOption();
			opt.flag = flag;
			return opt;
		}
		public static TouchOption Create(int[] args) {
			TouchOption opt = new TouchOption();
			opt.args = args;
			return opt;
		}
		public TouchOption Margin(int left, int right, int top, int bottom) {
			margin = new int[] { left, right, top, bottom, 0, 0 };
			return this;
		}
	}

	public class TouchComponent {
		public int id;
		public int value;
		public int x;
		public int y;
		public int width;
		public int height;
		public TouchOption option;
		public int paintX;
		public int paintY;
		public int paintFrame;

		public static long GetKey(int id, int value) {
			return ((long) id << 32) | (uint) value;
		}
		public static int GetId(long key) {
			return (int) (key >> 32);
		}
		public long GetKey() {
			return GetKey(id, value);
		}
		/** オプションのフラグを調べる */
		public bool Check(int flag) {
			return option != null && (option.flag & flag) != 0;
		}
		public int GetPriority() {
			return 0;
		}
		public void SetPaint(int x, int y) {
			SetPaint(x, y, 0);
		}
		public void SetPaint(int x, int y, int frame) {
			paintX = x;
			paintY = y;
			paintFrame = frame;
		}
		public bool Contains(int px, int py) {
			return x <= px && px < x + width && y <= py && py < y + height;
		}
	}

	public class TouchEvent {
		public int type;
		public TouchComponent component;
		public int x;
		public int y;
		public int dx;
		public int dy;
	}

	public class SurfaceBase {
		private int x_, y_, width_, height_;
		private float scaleRatio_ = 100;
		private List<TouchComponent> components_ = new List<TouchComponent>();
		private List<TouchEvent> events_ = new List<TouchEvent>();
		private List<int[]> input_ = new List<int[]>();
		private long pressKey_ = -1;
		private TouchComponent pressed_;	// 押しているコンポーネント(前のフレームで描かれたもの)
		private bool holding_;
		public bool registTouch = true;
		public int lastTouchX;
		public int lastTouchY;

		public int GetX() { return x_; }
		public int GetY() { return y_; }
		public int GetWidth() { return width_; }
		public int GetHeight() { return height_; }
		public void SetLocation(int x, int y) { x_ = x; y_ = y; }
		public void SetSize(int w, int h) { width_ = w; height_ = h; }
		public void SetHeight(int h) { height_ = h; }
		public float GetScaleRatio() { return scaleRatio_; }
		public void SetScaleRatio(float ratio) { scaleRatio_ = ratio; }

		public virtual bool IsGameSurface() { return false; }
		public virtual void Draw(Graphics g) { }
		public virtual void DoEnd() { }
		public virtual void RotateClear() { }
		public virtual void OnKeyDown(int key) { }
		public virtual void OnKeyDown(int keyCode, KeyEvent e) { }
		public virtual void OnKeyUp(int keyCode, KeyEvent e) { }
		protected virtual void OnTouchEvent(TouchEvent e) { }

		public virtual void BeginTouchRegist(Graphics g) {
			components_.Clear();
		}
		public virtual void EndTouchRegist(Graphics g) {
		}
		public TouchComponent AddTouchComponent(int id, int x, int y, int w, int h, int value, TouchOption opt) {
			TouchComponent c = new TouchComponent();
			c.id = id;
			c.value = value;
			c.x = x;
			c.y = y;
			c.width = w;
			c.height = h;
			c.option = opt;
			components_.Add(c);
			return c;
		}
		public int GetComponentLength() {
			return components_.Count;
		}
		public TouchComponent GetComponent(int index) {
			return components_[index];
		}
		public TouchComponent GetComponentId(int id) {
			return components_.Find(c => c.id == id);
		}
		public TouchComponent GetComponentKey(long key) {
			return components_.FindLast(c => c.GetKey() == key);
		}
		public bool IsTouch() {
			return holding_;
		}
		public bool CheckTouch(int id, int value) {
			return holding_ && pressKey_ == TouchComponent.GetKey(id, value);
		}
		public bool CheckFirstTouch(int id) {
			return holding_ && pressKey_ != -1 && TouchComponent.GetId(pressKey_) == id;
		}
		public bool CheckFirstTouch(int id, int value) {
			return CheckTouch(id, value);
		}
		/** このフレームの、そのIDのタッチイベント */
		public TouchEvent GetTouchEventId(int id, int type) {
			return events_.Find(e => e.component.id == id && e.type == type);
		}
		public TouchEvent GetTouchEventKey(long key, int type) {
			return events_.Find(e => e.component.GetKey() == key && e.type == type);
		}

		// ホストからのタッチ入力(ゲーム座標)。次のフレームの描画後に処理される
		public void TouchDown(int x, int y) { lock (input_) input_.Add(new int[] { 0, x, y }); }
		public void TouchUp(int x, int y) { lock (input_) input_.Add(new int[] { 2, x, y }); }

		/** 最後に描画されたコンポーネントに、溜まったタッチ入力を配る */
		public void ProcessTouches() {
			events_.Clear();
			int[][] input;
			lock (input_) {
				input = input_.ToArray();
				input_.Clear();
			}
			// 押しているコンポーネントが描かれなくなったら、キャンセル
			if (holding_ && pressKey_ != -1 && GetComponentKey(pressKey_) == null) {
				Fire(10, pressed_, new int[] { 1, lastTouchX, lastTouchY });
				pressKey_ = -1;
			}
			foreach (int[] t in input) {
				lastTouchX = t[1];
				lastTouchY = t[2];
				TouchComponent hit = HitTest(t[1], t[2]);
				TouchComponent pressed = pressKey_ == -1 ? null : GetComponentKey(pressKey_);
				if (t[0] == 0) {
					holding_ = true;
					pressKey_ = hit == null ? -1 : hit.GetKey();
					Fire(0, hit, t);
				} else if (holding_) {
					holding_ = false;
					if (pressed != null && hit == pressed) {
						Fire(1, pressed, t);
						Fire(5, pressed, t);
					} else {
						// 押したコンポーネントの外で離した
						Fire(3, pressed, t);
					}
					Fire(6, pressed, t);
					pressKey_ = -1;
				}
			}
			pressed_ = pressKey_ == -1 ? null : GetComponentKey(pressKey_);
			if (holding_ && pressed_ != null && pressed_.Contains(lastTouchX, lastTouchY)) {
				Fire(13, pressed_, new int[] { 1, lastTouchX, lastTouchY });
			}
		}
		private TouchComponent HitTest(int x, int y) {
			for (int i = components_.Count - 1; i >= 0; i--) {
				TouchComponent c = components_[i];
				if (!c.Check(1) && c.Contains(x, y)) {
					return c;
				}
			}
			return null;
		}
		private void Fire(int type, TouchComponent c, int[] t) {
			if (c != null) {
				Dispatch(Make(type, c, t));
			}
			// 全体を覆うコンポーネント(フラグ1)は、ほかのコンポーネントへのタッチも受け取る
			foreach (TouchComponent all in components_.ToArray()) {
				if (all != c && all.Check(1) && all.Contains(t[1], t[2])) {
					Dispatch(Make(type, all, t));
				}
			}
		}
		private static TouchEvent Make(int type, TouchComponent c, int[] t) {
			TouchEvent e = new TouchEvent();
			e.type = type;
			e.component = c;
			e.x = t[1];
			e.y = t[2];
			return e;
		}
		private void Dispatch(TouchEvent e) {
			events_.Add(e);
			if (e.component.id == GamePad.ID_SOFTKEY) {
				// ゲームパッドのソフトキー: タップでそのキーを押す
				if (e.type == 5) {
					Canvas.GetInstance().KeyClick(e.component.value);
				}
				return;
			}
			OnTouchEvent(e);
		}
	}

	public class SurfaceManagerBase {
		protected List<SurfaceBase> surfaceList_ = new List<SurfaceBase>();

		public List<SurfaceBase> GetSurfaces() {
			return surfaceList_;
		}
		public virtual void AdjustSurfaceLayout() {
		}
		public virtual void Draw(Graphics g) {
			foreach (SurfaceBase s in surfaceList_) {
				s.BeginTouchRegist(g);
				s.Draw(g);
				s.EndTouchRegist(g);
			}
			DrawComponents(g);
		}
		public virtual void DrawComponents(Graphics g) {
		}
		public void CheckScreenRotation() {
		}
		/** ゲーム画面のサーフェース */
		public SurfaceBase GetGameSurface() {
			return surfaceList_.Find(s => s.IsGameSurface());
		}
	}

	/** 仮想ゲームパッド(このスタンドインでは重ね表示のみで、ソフトキーのラベルだけを描き、ゲーム画面に重なるそのタッチを登録する) */
	public class GamePad : SurfaceBase {
		public const int MODE_FULL = 0;
		public const int MODE_PLAIN = 1;
		public const int MODE_OVERLAP = 2;
		public static int SIZE_FULL = 160;
		public static int SIZE_PLAIN = 65;
		public static int SIZE_PLAIN_MIN = 40;
		/** ゲーム画面に重ねて登録するソフトキーのタッチのID(値はキー) */
		public const int ID_SOFTKEY = -1;
		private static GamePad instance_;
		private int mode_ = MODE_OVERLAP;
		public bool visibleTouchRange_;
		public bool hide_;

		public static GamePad GetInstance() {
			if (instance_ == null) {
				instance_ = new GamePad();
			}
			return instance_;
		}
		public static void Load(kairo.unity.util.JarInflater jar) {
		}
		public int GetMode() { return mode_; }
		/** 一番上のフォームのソフトキーのラベルを、ゲーム画面の下の左右に描き、タップでそのキーを押せるようにする */
		public override void Draw(Graphics g) {
			FormBase top = IApplication.GetCurrentApp().GetFormManager().GetTopForm();
			SurfaceBase view = Canvas.GetInstance().GetSurfaceManager().GetGameSurface();
			if (top == null || view == null || hide_) {
				return;
			}
			int w = (int) (view.GetWidth() * 100 / view.GetScaleRatio());
			int h = (int) (view.GetHeight() * 100 / view.GetScaleRatio());
			g.Scale(view.GetScaleRatio());
			string left = top.GetSoftLabel(0);
			string right = top.GetSoftLabel(1);
			int lw = g.GetFont(null).StringWidth(left) + 8;
			int rw = g.GetFont(null).StringWidth(right) + 8;
			if (!string.IsNullOrEmpty(left)) {
				g.DrawString(left, 2, h - 14);
				view.AddTouchComponent(ID_SOFTKEY, 0, h - 16, lw, 16, 1 << 21, null);
			}
			if (!string.IsNullOrEmpty(right)) {
				g.DrawString(right, w - 2 - g.GetFont(null).StringWidth(right), h - 14);
				view.AddTouchComponent(ID_SOFTKEY, w - rw, h - 16, rw, 16, 1 << 22, null);
			}
			g.Scale(100);
		}
		public void SetMode(int mode) { mode_ = mode; }
	}
}
