/*
 * Shows a two-page high-score screen centred in a 240 by 240 area, where page 0 shows point scores
 * and page 1 shows money scores. Init picks a random character index from the qualifying ones,
 * loads an event resource set and applies the soft labels for the only state. Update moves between
 * the pages on key repeats, or pops the form when soft label 3 is pushed. Draw reads page_ each
 * frame to pick the scores and the stored string to show. Finish disposes the event resources that
 * Init loaded.
 */
using System;
using java.util;
using java.lang;
using KAIRO = kairo.common;
using kairo.unity.ui;
using main;
using surface;
using kairo.unity.surface;
using kairo.unity.form;

namespace form
{
	public class RankForm : MyFormBase
	{
		/// <summary>
		/// Animation counter; frame_ % 20 / 5 gives a 0 to 3 wobble for the page arrows.
		/// </summary>
		private int frame_;
		private int frame2_;
		/// <summary>
		/// Current page, kept in 0..1; it selects the score pair, the sysSave_ string and the score
		/// format.
		/// </summary>
		private int page_;
		/// <summary>
		/// Index of a randomly chosen qualifying character, or -1 when none qualifies.
		/// </summary>
		private int chara_;
		
		private int state_;
		private ResourceManager resEvent_;

		public RankForm() : base(main.AppData.FORMID_RANK)
		{
		}

		public override string ToString()
		{
			return "RankForm:" + state_;
		}

		private static int STATE_TOP = 0;
		
		/// <summary>
		/// Indexed by state_; each row holds two indices into AppData.softLabels_ for the first two
		/// soft label slots.
		/// </summary>
		private static int[][] softLabels_ = new int[][]{
			/* STATE_TOP */new int[]{0, 3},
		};

		public override bool Init()
		{
			base.Init();
			
			Vector chs = new Vector();
			// A slot qualifies only when its bins[0] count is positive and the character passes
			// Check(1) but fails Check(2).
			for (int i = 0 ; i < apdat_.sysSave_.bins[0].Length ; i++) {
				if (apdat_.sysSave_.bins[0][i] <= 0) {
					continue;
				}
				if (apdat_.characters_[i].Check(1) && !apdat_.characters_[i].Check(2)) {
					data.Character c = apdat_.characters_[i];
					chs.AddElement(new JInteger(i));
				}
			}
			
			chara_ = -1;
			if (chs.Size() > 0) {
				// The random draw is used as a position in chs, so the stored character index is
				// read back rather than the draw itself.
				int r = main.AppData.Random(chs.Size());
				chara_ = ((JInteger)chs.ElementAt(r)).IntValue();
			}
			
			resEvent_ = new ResourceManager("img2.inf", "seb2.inf", null, null, null, null, null);
			resEvent_.Load(kairo.unity.io.RecordStore.ReadRecord(1, 5), 3);
			
			ChangeState(STATE_TOP);
			
			return true;
		}

		public override bool Update()
		{
			base.Update();
			
			int pageNum = 2;
			
			// Wraps to 0 just before Int32.MaxValue, so the counter never overflows to a negative
			// value.
			frame_ = (frame_ + 1) % Int32.MaxValue;
			
			if (state_ == STATE_TOP) {
				if (canvas_.CheckKeyRepeat(65536)) {
					// Adding pageNum before the modulo keeps the result non-negative: page 0
					// becomes (0 - 1 + 2) % 2 = 1.
					page_ = (page_ - 1 + pageNum) % pageNum;
				} else if (canvas_.CheckKeyRepeat(262144)) {
					page_ = (page_ + 1) % pageNum;
				} else if (apdat_.IsPushSoftLabel(3)) {
					return formMan_.Pop();
				}
			}
			
			return true;
		}
		
		private static int RESEVENT_SEB_BG = 0;
		private static int RESEVENT_SEB_MINIHAPPY = 5;
		
		public override void Draw(Graphics g)
		{
			base.Draw(g);
			
			int ox = 0;
			int oy = 13;
			// Centres the 240-wide area; with a game width of 320, ox is (320 - 240) / 2 = 40.
			ox += (view_.GetGameWidth() - 240) / 2;
			oy += (view_.GetGameHeight() - 240) / 2;
			
			g.SetOrigin(ox, oy);
			
			// The finally block restores the origin even if drawing throws, so later drawing is
			// not shifted.
			try {
				_draw(g);
			} finally {
				g.SetOrigin(0, 0);
			}
		}
		
		private void _draw(Graphics g)
		{
			int pageNum = 2;
			
			g.SetColor(0, 0, 0);
			g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());

			Font font = g.GetFont(null);
			
			long netHighScore = apdat_.GetNetHighScore();
			long highScore = apdat_.GetHighScore();
			
			// Page 1 swaps both values for their money counterparts.
			if (page_ == 1) {
				netHighScore = apdat_.GettMoneyNetHighScore();
				highScore = apdat_.GetMoneyHighScore();
			}
			
			if (state_ == STATE_TOP) {
				// The tab-separated pair fills <0> and <1>, for example "1/2" on the first page.
				apdat_.DrawWindow(g, 200, 170, 0, LT("ハイスコア <0>/<1>", (page_ + 1) + "\t" + pageNum));

				// The left arrow sways between x 44 and 41 and the right one between 193 and 196,
				// in opposite directions.
				GameView.AddTouch(g,
					GameView.ID_DLGPAGE, 44 - frame_ % 20 / 5, 42, apdat_.resCom_.seb[0], 3, GameView.KEYID_LEFT);
				GameView.AddTouch(g,
					GameView.ID_DLGPAGE, 193 + frame_ % 20 / 5, 42, apdat_.resCom_.seb[0], 1, GameView.KEYID_RIGHT);

				string s1 = LT("最高クリアポイント");
				int y1 = -9;				
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString(s1, 240 / 2 - font.StringWidthF(s1) / 2, 68 + y1);

				resEvent_.DrawSeb(g, 42 - 13, 76 + 2, RESEVENT_SEB_BG);
				
				string s3 = apdat_.sysSave_.strs[0 + page_];

				int y3 = 72;
				
				g.SetColor(Graphics.GetColorOfRGB(0, 0, 60));
				g.DrawString(s3, 240 / 2 - font.StringWidthF(s3) / 2, 94 + y3);
				
				int y2 = 68;
				
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString(LF(",-10,"), LT("ﾊｲｽｺｱ"), 58, 118 + y2);

				string s2 = string.Empty;
				// Points carry a "P" unit and money goes through YEN; any other page would leave
				// s2 empty.
				if (page_ == 0) {
					s2 = UNI("P", highScore);
				} else if (page_ == 1) {
					s2 = YEN(highScore);
				}
				g.SetColor(Graphics.GetColorOfRGB(200, 100, 60));
				// Subtracting the text width right-aligns the score at x 186.
				g.DrawString(LF(",+10,"), s2, 186 - font.StringWidthF(s2), 118 + y2);
			}
		}
		
		public override bool Resume()
		{
			base.Resume();
			
			return true;
		}

		public override bool Finish()
		{
			base.Finish();
			
			// The null check and reset let Finish run without a loaded resource set, or more than
			// once.
			if (resEvent_ != null) {
				resEvent_.Dispose();
			}
			resEvent_ = null;
					
			return true;
		}



		private void ChangeState(int state)
		{
			state_ = state;
			
			SetSoftLabel();
		}
		
		/// <summary>
		/// Applies the label pair for state_; a null row leaves the current labels unchanged.
		/// </summary>
		private void SetSoftLabel()
		{
			int[] sls = softLabels_[state_];
			if (sls == null) {
				return;
			}
			
			int l = sls[0];
			int c = sls[1];
			
			base.SetSoftLabel(main.AppData.softLabels_[l], main.AppData.softLabels_[c], null, null);
		}

		public override int GetTouchValue(int type, int index)
		{
			return 0;
		}
		
		public override void SetTouchValue(int type, int value)
		{
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
