// Stand-in for the maker's game library (ext.util): a scrolling grid of elements, scrolled by drag and selected by touch.
namespace ext.util {
	using System;
	using kairo.unity.surface;
	using kairo.unity.ui;

	/**
	 * 縦にスクロールする要素の格子。フォームが要素を描き、ScrollList はスクロール量・選択・クリップ・スクロールバーと
	 * タッチ(ID 17: 領域のドラッグ, ID 10: 要素)を受け持つ。フォームは OnTouchEvent でこの2つを
	 * OnTouchCamera / OnTouchList へ渡す。スクロール量は 0 以下(要素の y に足す)で、内容の範囲に収まる。
	 */
	public class ScrollList {
		public const int ID_CAMERA = 17;
		public const int ID_LIST = 10;

		private int columns_;			// 横の要素数
		private int rows_;				// 見える行数
		private int count_;				// 要素数
		private int selectMax_;			// 選べる要素数
		private int elementWidth_;
		private int elementHeight_;
		private int columnSpace_;		// 要素の間隔(領域の内側の余白にもなる)
		private int valueType_;			// 要素のタッチの値の種類(上位16ビット)
		private bool inertia_;			// 離したあとも惰性でスクロールする
		private int[] margin_;			// 領域の内側の余白(左, 右, 上, 下)

		private int scroll_;
		private int selected_;
		private bool dragging_;
		private int lastY_;
		private int speed_;
		private int areaY_;
		private int areaWidth_;
		private bool hasArea_;			// このフレームで AddAreaTouch された

		/**
		 * columns 横の要素数, rows 見える行数, count 要素数, selectMax 選べる要素数, elementHeight 行の高さ,
		 * columnSpace 要素の間隔, valueType 要素の値の種類, elementWidth 要素の幅(フォームは -10 を列の間隔に使う),
		 * inertia 離したあとも惰性でスクロールするか
		 */
		public ScrollList(int columns, int rows, int count, int selectMax, int elementHeight, int columnSpace, int valueType, int elementWidth, bool inertia) {
			columns_ = columns < 1 ? 1 : columns;
			rows_ = rows;
			count_ = count;
			selectMax_ = selectMax;
			elementHeight_ = elementHeight;
			columnSpace_ = columnSpace;
			valueType_ = valueType;
			elementWidth_ = elementWidth;
			inertia_ = inertia;
			margin_ = new int[] { columnSpace, columnSpace, columnSpace, columnSpace };
			selected_ = selectMax > 0 ? 0 : -1;
		}

		public int GetWidth() { return columns_; }
		public int GetHeight() { return rows_; }
		/** 領域の幅(AddAreaTouch で決まる) */
		public int GetAreaWidth() { return areaWidth_; }
		/** 見える部分の高さ(行数 × 要素の高さ) */
		public int GetAreaHeight() { return rows_ * elementHeight_; }
		public int GetElementWidth() { return elementWidth_; }
		public int GetElementHeight() { return elementHeight_; }
		public int GetColumnSpace() { return columnSpace_; }
		public int[] GetMargin() { return margin_; }
		public int GetScroll() { return scroll_; }

		/** 毎フレームの処理: 惰性のスクロール。active でなければドラッグと惰性を止める。選択中の要素の番号を返す */
		public int Update(bool active) {
			if (!active) {
				dragging_ = false;
				speed_ = 0;
			} else if (!dragging_ && speed_ != 0) {
				SetScroll(scroll_ + speed_);
				speed_ = speed_ * 7 / 8;
			}
			return selected_;
		}

		/** スクロールバー(内容が見える高さより長いときだけ) */
		public void DrawScrollBar(Graphics g, int x, int y) {
			int content = GetContentHeight();
			int area = GetAreaHeight();
			if (content <= area || area <= 0) {
				return;
			}
			int track = area + margin_[2] + margin_[3];
			int thumb = track * area / content;
			if (thumb < 8) {
				thumb = 8;
			}
			int pos = (track - thumb) * -scroll_ / (content - area);
			int color = g.GetColor();
			g.SetColor(Graphics.GetColorOfRGB(64, 64, 64));
			g.FillRect(x, y, 3, track);
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			g.FillRect(x, y + pos, 3, thumb);
			g.SetColor(color);
		}

		/** ドラッグを受ける領域(ID 17)を登録する */
		public void AddAreaTouch(Graphics g, int x, int y, int width) {
			areaY_ = y;
			areaWidth_ = width;
			hasArea_ = true;
			global::surface.GameView.AddTouch(g, ID_CAMERA, x, y, width, GetClipHeight(), 0, null);
		}

		/** 領域の外を描かないようにクリップする(PopClip で戻す) */
		public void ClipRect(Graphics g, int x, int y, int width) {
			g.ClipRect(x, y, width, GetClipHeight(), true);
		}
		public void PopClip(Graphics g) {
			g.PopClip();
			hasArea_ = false;
		}

		/**
		 * 要素のタッチ(ID kind×10, ふつうは 1 で ID 10)を、縦に clipY から clipH の範囲(と領域)に切って登録する。
		 * value は 値の種類 | 要素の番号。
		 */
		public void AddElementTouch(Graphics g, int x, int y, int w, int h, int clipY, int clipH, int value, int kind) {
			int top = Math.Max(y, clipY);
			int bottom = Math.Min(y + h, clipY + clipH);
			if (hasArea_) {
				top = Math.Max(top, areaY_);
				bottom = Math.Min(bottom, areaY_ + GetClipHeight());
			}
			if (bottom <= top || w <= 0) {
				return;
			}
			global::surface.GameView.AddTouch(g, kind * ID_LIST, x, top, w, bottom - top, value, TouchOption.Create().Margin(0, 0, 0, 0));
		}

		/** 領域(ID 17)のタッチ: ドラッグでスクロール */
		public void OnTouchCamera(int type, int value, TouchEvent e) {
			Drag(type, e);
		}

		/** 要素(ID 10)のタッチ: 離したとき・滑り込んだときにその要素を選ぶ。ドラッグでスクロール */
		public void OnTouchList(int type, int value, TouchEvent e) {
			if ((type == 1 || type == 2) && (value & unchecked((int) 0xFFFF0000)) == valueType_) {
				int index = value & 0xFFFF;
				if (index < selectMax_) {
					selected_ = index;
				}
			}
			Drag(type, e);
		}

		private void Drag(int type, TouchEvent e) {
			switch (type) {
			case 0:
				dragging_ = true;
				lastY_ = e.y;
				speed_ = 0;
				break;
			case 7:
				if (dragging_) {
					int dy = e.y - lastY_;
					lastY_ = e.y;
					SetScroll(scroll_ + dy);
					speed_ = dy;
				}
				break;
			case 6:
			case 10:
				if (!inertia_ || type == 10) {
					speed_ = 0;
				}
				dragging_ = false;
				break;
			}
		}
		private void SetScroll(int scroll) {
			int min = GetAreaHeight() - GetContentHeight();
			if (scroll < min) {
				scroll = min;
				speed_ = 0;
			}
			if (scroll > 0) {
				scroll = 0;
				speed_ = 0;
			}
			scroll_ = scroll;
		}
		private int GetContentHeight() {
			return (count_ + columns_ - 1) / columns_ * elementHeight_;
		}
		private int GetClipHeight() {
			return GetAreaHeight() + margin_[2] + margin_[3];
		}
	}
}
