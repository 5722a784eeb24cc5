// Stand-in for the maker's framework (kairo.unity.ui): the renderer. It draws nothing; it keeps the state that
// callers read back and records the strings drawn in the current frame (see GetDrawnStrings).
namespace kairo.unity.ui {
	using System;
	using System.Collections.Generic;

	public class Graphics {
		/** 描かれた文字列: 左上の位置(原点を足したゲーム座標)と大きさ */
		public class DrawnString {
			public string text;
			public int x;
			public int y;
			public int width;
			public int height;

			public override string ToString() {
				return x + "," + y + " " + width + "x" + height + " " + text;
			}
		}

		private List<DrawnString> strings_ = new List<DrawnString>();
		private int originX_;
		private int originY_;
		private float scale_;
		private int color_;
		private Font font_;
		private int[] clip_;
		private List<int[]> clips_ = new List<int[]>();
		private Matrix matrix_ = new Matrix();
		private int[] renderRect_;
		private int[] renderMode_ = new int[3];
		private bool linearFilter_;

		public Graphics() {
			BeginFrame();
		}
		/** ホスト: フレームの初めに、記録した文字列を消して状態を既定に戻す */
		public void BeginFrame() {
			lock (strings_) {
				strings_.Clear();
			}
			originX_ = 0;
			originY_ = 0;
			scale_ = 100;
			color_ = 0;
			font_ = new Font();
			clip_ = null;
			clips_.Clear();
			matrix_ = new Matrix();
			renderRect_ = new int[4];
			SetRenderMode();
			linearFilter_ = false;
		}
		/** ホスト: このフレームに描かれた文字列(描いた順) */
		public List<DrawnString> GetDrawnStrings() {
			lock (strings_) {
				return new List<DrawnString>(strings_);
			}
		}

		/** 0xRRGGBB */
		public static int GetColorOfRGB(int r, int g, int b) {
			return ((r & 0xFF) << 16) | ((g & 0xFF) << 8) | (b & 0xFF);
		}
		public void SetColor(int color) {
			color_ = color;
		}
		public void SetColor(int r, int g, int b) {
			color_ = GetColorOfRGB(r, g, b);
		}
		public int GetColor() {
			return color_;
		}
		public void SetOrigin(int x, int y) {
			originX_ = x;
			originY_ = y;
		}
		public int GetOriginX() {
			return originX_;
		}
		public int GetOriginY() {
			return originY_;
		}
		/** 表示倍率(%) */
		public void Scale(float scale) {
			scale_ = scale;
		}
		public float GetScale() {
			return scale_;
		}
		public void SetFont(Font font) {
			font_ = font != null ? font : new Font();
		}
		public Font GetFont(Font font) {
			return font_;
		}
		/** push=trueなら今のクリップを積んでから、今のクリップと重なる部分に絞る */
		public void ClipRect(int x, int y, int w, int h, bool push) {
			int[] r = { x + originX_, y + originY_, w, h };
			if (push) {
				clips_.Add(clip_);
				if (clip_ != null) {
					int l = Math.Max(r[0], clip_[0]), t = Math.Max(r[1], clip_[1]);
					int rr = Math.Min(r[0] + r[2], clip_[0] + clip_[2]), b = Math.Min(r[1] + r[3], clip_[1] + clip_[3]);
					r = new int[] { l, t, Math.Max(0, rr - l), Math.Max(0, b - t) };
				}
			}
			clip_ = r;
		}
		public void PopClip() {
			if (clips_.Count == 0) {
				clip_ = null;
				return;
			}
			clip_ = clips_[clips_.Count - 1];
			clips_.RemoveAt(clips_.Count - 1);
		}
		public void SetMatrix(Matrix m) {
			matrix_.Set(m);
		}
		/** 今の行列の写し(mがあればそこに写す) */
		public Matrix GetMatrix(Matrix m) {
			if (m == null) {
				m = new Matrix();
			}
			m.Set(matrix_);
			return m;
		}
		public void SetRenderRect(int x, int y, int w, int h) {
			renderRect_ = new int[] { x, y, w, h };
		}
		public int[] GetRenderRect() {
			return renderRect_;
		}
		public void ClearRenderRect() {
			renderRect_ = new int[4];
		}
		public void SetRenderMode() {
			SetRenderMode(0, 255, 0);
		}
		public void SetRenderMode(int mode, int src, int dst) {
			renderMode_ = new int[] { mode, src, dst };
		}
		public void LinearFilter(bool enable) {
			linearFilter_ = enable;
		}
		public bool IsLinearFilter() {
			return linearFilter_;
		}
		public void BeginGLRender(bool clear) {
		}
		public void EndGLRender(bool flush) {
		}

		// 図形と画像は描かない
		public void FillRect(float x, float y, float w, float h) {
		}
		public void DrawRect(float x, float y, float w, float h) {
		}
		public void DrawRectPoint(float x1, float y1, float x2, float y2) {
		}
		public void DrawLine(float x1, float y1, float x2, float y2, int width) {
		}
		public void DrawImage(Image img, float x, float y, int u, int v, int w, int h) {
		}
		public void DrawScaledImage(Image img, float x, float y, float w, float h, int u, int v, int sw, int sh) {
		}

		// 文字列: anchor 1=左 2=左右中央 4=右, 32=上下中央 (無ければ左上)
		public void DrawString(string str, float x, float y) {
			DrawString(str, x, y, 0);
		}
		public void DrawString(string str, float x, float y, int anchor) {
			int w = font_.StringWidth(str);
			if ((anchor & 2) != 0) {
				x -= w / 2f;
			} else if ((anchor & 4) != 0) {
				x -= w;
			}
			if ((anchor & 32) != 0) {
				y -= Font.HEIGHT / 2f;
			}
			Record(str, x, y);
		}
		public void DrawString(int value, float x, float y) {
			DrawString(value.ToString(), x, y, 0);
		}
		/** layout (LFの書式) は使わない */
		public void DrawString(string layout, string str, float x, float y) {
			DrawString(str, x, y, 0);
		}
		public void DrawString(string layout, string str, float x, float y, int anchor) {
			DrawString(str, x, y, anchor);
		}
		public void DrawStringBold(string str, float x, float y, int edgeColor, int anchor) {
			DrawString(str, x, y, anchor);
		}

		/** 左上(x, y)に文字列を記録する。クリップの外なら記録しない */
		internal void Record(string str, float x, float y) {
			if (string.IsNullOrEmpty(str)) {
				return;
			}
			DrawnString s = new DrawnString();
			s.text = str;
			s.x = (int) Math.Floor(x + originX_);
			s.y = (int) Math.Floor(y + originY_);
			s.width = font_.StringWidth(str);
			s.height = Font.HEIGHT;
			if (clip_ != null && (s.x >= clip_[0] + clip_[2] || s.x + s.width <= clip_[0] || s.y >= clip_[1] + clip_[3] || s.y + s.height <= clip_[1])) {
				return;
			}
			lock (strings_) {
				strings_.Add(s);
			}
		}
	}
}
