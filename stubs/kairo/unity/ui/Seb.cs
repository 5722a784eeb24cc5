// Stand-in for the maker's framework (kairo.unity.ui): a sprite set (frames of sprites) of a resource pack.
// Each frame has one blank sprite filling the set's bounding box; frames out of range are clamped.
namespace kairo.unity.ui {
	public class Seb {
		private int frames_;
		private short[] box_;
		private int current_;

		internal Seb(int frames, int x, int y, int w, int h) {
			frames_ = frames < 1 ? 1 : frames;
			box_ = new short[] { (short) x, (short) y, (short) (w < 1 ? 1 : w), (short) (h < 1 ? 1 : h) };
		}
		public int GetMaxFrame() {
			return frames_;
		}
		/** {x, y, w, h} (描く位置からの相対) */
		public short[] GetBoundingRect(int frame) {
			return (short[]) box_.Clone();
		}
		/** フレームのスプライト: {0, 画像番号, u, v, w, h, dx, dy} */
		public int[][] GetSprites(int frame) {
			return new int[][] { new int[] { 0, 0, 0, 0, box_[2], box_[3], box_[0], box_[1] } };
		}
		public int[] GetSprite(int frame, int n) {
			return GetSprites(frame)[0];
		}
		/** アニメーションを1コマ進める(フレーム番号なしの DrawSeb はこのコマを描く) */
		public void Frame() {
			current_ = (current_ + 1) % frames_;
		}
		internal int GetCurrentFrame() {
			return current_;
		}
		/** 描かない(絵は空) */
		public void DrawFrame(Graphics g, float x, float y, Image[] img, int frame, int n) {
		}
	}
}
