/*
 * Runs an equipment room in which the witch character picks one of the held weapons. Init gathers
 * the ids of held weapons, sorts a copy by each item's id_ into weaponList_, and sets up the
 * scroll list and the witch's walk in from off screen. Update walks the witch to arrivalX_, or off
 * screen to the select form once isModoru_ is set, and on a key pulse equips weaponList_[selCane_]
 * and clears its new mark. Draw lays out the item grid, the detail panel and the equip button,
 * which stays hidden until the selected button is touched after arrival. Touch values tagged
 * 786432 set selCane_, and Finish disposes the shop resource that is shared through apdat_.
 */
using System;
using java.util;
using java.lang;
using KAIRO = kairo.common;
using main;
using kairo.unity.form;
using kairo.unity.ui;
using form;
using kairo.unity.surface;
using surface;
using data;

namespace form
{

	public class RoomForm : MyFormBase
	{
		internal RoomForm() : base(main.AppData.FORMID_ROOM)
		{
		}

		/// <summary>
		/// The frame width sets the column pitch, and the height plus 2 is passed to the scroll
		/// list as the row pitch.
		/// </summary>
		public int CHOISE_FRAME_W = 98;
		public int CHOISE_FRAME_H = 32;

		private surface.GameView touchPanel_;
		private int errFunc_;
		private int errLine_;
		
		public int state_;

		/// <summary>
		/// Index into weaponList_, the sorted list, not into ary_.
		/// </summary>
		public int selCane_;

		private int loopCounter_;
		
		/// <summary>
		/// The witch starts at x -20, off screen, and walks to arrivalX_.
		/// </summary>
		private float witchX_;
		private float witchY_;
		private int arrivalX_;
		
		public int frame_;
		/// <summary>
		/// Set once the selected button is touched after the witch has arrived; it gates the equip
		/// button and the speech bubble.
		/// </summary>
		public bool isTouch_;
		/// <summary>
		/// Set by soft label 3; the witch then walks left, and the form changes once she passes x
		/// -15.
		/// </summary>
		public bool isModoru_;
		public int witchDirection_;
		
		/// <summary>
		/// Weapon ids in haveWeapon_ order, unsorted; its size gives the scroll list count and
		/// gates the equip button.
		/// </summary>
		public Vector ary_;
		public Vector ary1_;

		public int[] weaponList_;
	
		private ext.util.ScrollList scrollList_;

		private ScrollListElementRenderMethod ScrollListElementRender;
		private ScrollListElementRenderMethod ScrollListBgRedner;

		public static int STATE_MAIN = 0;

		private static int[][] softLabels_ = new int[][]{
			/* STATE_MAIN */new int[]{3, 0},
		};

		public override string ToString()
		{
			return "RoomForm:" + state_ + "," + errFunc_ + "," + errLine_;
		}
		
		public override bool Init()
		{
			base.Init();
			
			canvas_.SetBackground(Graphics.GetColorOfRGB(255, 255, 255));
			
			// The shop resource lives on apdat_, is loaded only when absent and is disposed in
			// Finish.
			if (apdat_.resShop_ == null) {
				apdat_.resShop_ = new ResourceManager().SetRecordNameBits(0);
				apdat_.resShop_.Load(kairo.unity.io.RecordStore.ReadRecord(1, 14), 3);
			}

			ary_ = new Vector();
			
			// Each haveWeapon_ entry is an int[] with WEAPON_ID and WEAPON_NEW slots.
			for (int i = 0; i < apdat_.haveWeapon_.Size() ; i++) {
				int[] n = (int[])apdat_.haveWeapon_.ElementAt(i);
				EquipmentData d = apdat_.equipmentData_[n[main.AppData.WEAPON_ID]];

				ary_.AddElement(new JInteger(n[main.AppData.WEAPON_ID]));
			}
			
			int[] wl = Util.IntegerVectorToIntAry(ary_);
			// Bubble sort on id_ in ascending order: id_ values 5, 2, 9 leave the first pass as 2,
			// 5, 9.
			for (int i = 0; i < wl.Length - 1; i++) {
				for (int j = wl.Length - 1; j > i; j--) {
					if (apdat_.equipmentData_[wl[j - 1]].id_ > apdat_.equipmentData_[wl[j]].id_) {
						Util.ArrayChange(wl, j - 1, j);
					}
				}
			}
			
			weaponList_ = wl;

			touchPanel_ = GameView.GetInstance();

			selCane_ = 0;
			
			loopCounter_ = 0;

			witchX_ = -20;
			witchY_ = view_.GetGameHeight() - main.AppData.UNDER_WINDOW_H - 10;
			arrivalX_ = 40;
			
			frame_ = 0;
			isTouch_ = false;
			isModoru_ = false;
			witchDirection_ = 0;
			
			// The element count is ary_.Size(), and 786432 is the touch tag that SetTouchValue and
			// GetTouchValue match.
			scrollList_ = new ext.util.ScrollList(2, 3, ary_.Size(), ary_.Size(), CHOISE_FRAME_H + 2, 3, 786432, 20, true);
			
			apdat_.FlagOff(256);
			
			ChangeState(STATE_MAIN);

			return true;
		}

		public override bool Update()
		{
			errFunc_ = 1;
			errLine_ = 0;
			
			base.Update();
			
			if (apdat_.FlagCheck(256)) {
				apdat_.FlagOff(256);
			}
			
			int selected = scrollList_.Update(true);
			
			frame_++;
			loopCounter_ = (loopCounter_ + 1) % Int32.MaxValue;
			
			// Advances the animation of common sprite 5 once per update.
			apdat_.resCom_.seb[5].Frame();

			// Event 132 runs only if it has not already run.
			if (!apdat_.CheckAlreadyEvent(132)) {
				apdat_.ExecEvent(132);
			}

			if (!isModoru_) {
				float a = main.AppData.Clamp((arrivalX_ - witchX_) / 3, 3, 4);
				// ClampMax stops the witch at arrivalX_, which is what the arrivalX_ <= witchX_
				// check in Draw relies on.
				witchX_ = main.AppData.ClampMax(witchX_ + a, arrivalX_);
			} else {
				witchDirection_ = 1;
				float a = main.AppData.Clamp((-20 - witchX_) % 3, 4, 4);
				witchX_ = main.AppData.ClampMin(witchX_ - a, -20);
				
				if (witchX_ < -15) {
					// Leaving switches to frmSelect_ instead of popping back.
					return formMan_.ChangeCurrentForm(apdat_.frmSelect_);
				}
			}
			
			// The length guard avoids indexing an empty weaponList_; every haveWeapon_ entry with
			// the chosen id loses its new mark.
			if (canvas_.CheckKeyPulse(4194304) && weaponList_.Length != 0) {
				data.Character c = apdat_.characters_[main.AppData.WITCH_ID];
				
				c.equipCane_ = weaponList_[selCane_];
				
				int[] n = null;
				for (int i = 0; i < apdat_.haveWeapon_.Size(); i++) {
					n = (int[])apdat_.haveWeapon_.ElementAt(i);
					if (n[main.AppData.WEAPON_ID] == weaponList_[selCane_]) {
						n[main.AppData.WEAPON_NEW] = 0;		
					}
				}
			}
			
			if (apdat_.IsPushSoftLabel(3)) {
				apdat_.PlaySe(main.AppData.RESSOUND_SE_BUTTON);
				// Only starts the walk out; the form changes in a later Update.
				isModoru_ = true;
			}
			
			int bgmId = main.AppData.RESSOUND_BGM_MAIN_01;
			apdat_.PlayBgm(bgmId);

			if (KAIRO.cfg.Config.DEBUG) {
				if (canvas_.CheckKeyPulse(1)) {
					errFunc_ = -1;
					return formMan_.Push(new DebugForm());
				}
			}
			
			return true;
		}

		public override void Draw(Graphics g)
		{
			g.BeginGLRender(true);
			
			base.Draw(g);
			
			g.SetColor(0, 0, 0);
			g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
			
			long hasCrystal = apdat_.save_.lngs[0];

			#region 店背景

			apdat_.resShop_.DrawSeb(g, 0, 0, main.AppData.RESSHOP_SEB_BG_LONG, 0);
			apdat_.resShop_.DrawSeb(g, 0, view_.GetGameHeight() - main.AppData.UNDER_WINDOW_H, main.AppData.RESSHOP_SEB_BG, 2);
			apdat_.resShop_.DrawSeb(g, view_.GetGameWidth() / 2, view_.GetGameHeight(), main.AppData.RESSHOP_SEB_WINDOW);
			
			#endregion
			
			// The list starts 145 above the bottom edge, and sx centres two columns of
			// CHOISE_FRAME_W.
			int sy = view_.GetGameHeight() - 145;
			int sx = (view_.GetGameWidth() - CHOISE_FRAME_W * 2) / 2;
			int sh = sy + 5;
			int scroll = scrollList_.GetScroll();
			int w = scrollList_.GetWidth();
			int h = scrollList_.GetHeight();
			int areaWidth = scrollList_.GetAreaWidth();
			int areaHeight = scrollList_.GetAreaHeight();
			int elemWidth = scrollList_.GetElementWidth() - 10;
			int elemHeight = scrollList_.GetElementHeight();
			int columnSpace = scrollList_.GetColumnSpace();
			int bottomSpace = columnSpace * elemWidth - scrollList_.GetColumnSpace() + scrollList_.GetMargin()[1];

			scrollList_.DrawScrollBar(g, view_.GetGameWidth() - 7, sy);
			
			scrollList_.AddAreaTouch(g, main.AppData.VIEW_X, sy, view_.GetGameWidth());
			scrollList_.ClipRect(g, main.AppData.VIEW_X, sy, view_.GetGameWidth());
			
			short[] bc = apdat_.resShop_.seb[main.AppData.RESSHOP_SEB_BUTTON].GetBoundingRect(0);
			int bcw = bc[2], bch = bc[3];

			int iconscale = 60;
			
			for (int i = 0; i < weaponList_.Length; i++) {
				// Column is i % w and row is i / w; with w = 2, i = 3 lands at column 1, row 1: x
				// = sx + elemWidth + 98, y = sh + elemHeight + scroll.
				int setubi_x = sx + (i % w * (elemWidth + CHOISE_FRAME_W));
				int setubi_y = sh + (i / w * elemHeight) + scroll;
				
				// Skips buttons lying wholly outside the visible list area.
				if (setubi_y + elemHeight < sh || setubi_y > sh + areaHeight) {
					continue;
				}
				
				int weaponId = weaponList_[i];
				EquipmentData wd = apdat_.equipmentData_[weaponId];
				
				apdat_.resShop_.DrawSeb(g, setubi_x, setubi_y, main.AppData.RESSHOP_SEB_BUTTON);
				apdat_.DrawScaledSprites(
					g,
					setubi_x + 10, setubi_y + 15,
					apdat_.resEquipment_.seb[0],
					apdat_.resEquipment_.img,
					wd.icon_,
					iconscale);
				//タイトル
				g.SetColor(main.AppData.COLOR_FONT_BLACK);
				g.DrawString(wd.name_, setubi_x + 20, setubi_y + bch / 2, 33);

				int[] e = null;
				// Every owned entry whose id matches and that is marked new gets the animated
				// badge.
				for (int h_ = 0; h_ < apdat_.haveWeapon_.Size(); h_++) {
					e = (int[])apdat_.haveWeapon_.ElementAt(h_);
					if (e[main.AppData.WEAPON_ID] == weaponId) {
						if (e[main.AppData.WEAPON_NEW] == 1) {
							apdat_.resCom_.DrawSeb(g, setubi_x - 6, setubi_y - 2,
							                      15, (frame_ / 4) % apdat_.resCom_.seb[15].GetMaxFrame());
						}
					}
				}

				if (selCane_ == i) {
					apdat_.resShop_.DrawSeb(g, setubi_x - 5, setubi_y + 10,
					                       main.AppData.RESSHOP_SEB_CURSOR_R, (frame_ / 4) % apdat_.resShop_.seb[main.AppData.RESSHOP_SEB_CURSOR_R].GetMaxFrame());
					
					// While the selected button is touched it is redrawn in a different render
					// mode; isTouch_ turns on only if the witch has arrived.
					if (touchPanel_.CheckFirstTouch(1 * 10)) {
						if (isTouch_ == false) {
							if (arrivalX_ <= witchX_) {
								isTouch_ = true;
							}
						}
						g.SetRenderMode(1, 128, 255);
						apdat_.resShop_.DrawSeb(g, setubi_x, setubi_y, main.AppData.RESSHOP_SEB_BUTTON);
						apdat_.DrawScaledSprites(
							g,
							setubi_x + 10, setubi_y + 15,
							apdat_.resEquipment_.seb[0],
							apdat_.resEquipment_.img,
							wd.icon_,
							iconscale);

						// Restores the normal render mode for the rest of the frame.
						g.SetRenderMode(0, 255, 0);
					}
				}
				
				// The button index i is ORed into the tag; the mask in SetTouchValue strips it so
				// that any button reaches the 786432 case.
				scrollList_.AddElementTouch(g,
							       setubi_x,
							       setubi_y,
							       CHOISE_FRAME_W,
							       CHOISE_FRAME_H,
							       sy,
							       view_.GetGameHeight() - sy, 786432 | i, 1);
			}
			
			// Ends the clip opened by ClipRect above.
			scrollList_.PopClip(g);

			int btn = main.AppData.RESSHOP_SEB_BUTTON;
			short[] btr = apdat_.resShop_.seb[btn].GetBoundingRect(1);
			int btw = btr[2], bth = btr[3];

			int btx = view_.GetGameWidth() / 2;
			int bty = view_.GetGameHeight() - 32;

			// The equip button and its soft-key touch exist only while active, touched and with at
			// least one weapon.
			if (Active() && isTouch_ && ary_.Size() != 0) {
				apdat_.resShop_.DrawSeb(g, btx, bty, btn, 1);
				g.SetColor(main.AppData.COLOR_WHITE);
				g.DrawString("そうびする", btx, bty + 13, 34);
				surface.GameView.AddTouch(g,
						surface.GameView.ID_KEYCLICK,
						btx - (btw/2),
						bty,
						btw,
						bth,
						surface.GameView.KEYID_SOFT2, TouchOption.Create().Margin(30, 30, 5, 5));
			}

			#region 上左アイコン
			
			short[] tbc = apdat_.resCom_.seb[48].GetBoundingRect(1);
			// On low-aspect screens the top-left icon moves up by 30.
			int tboy = main.AppData.VIEW_Y - (apdat_.IsLowAspect() ? 30 : 0);
			
			int tcx = 0 - 0;
			int tcy = tboy;
			int tcw = tbc[2],
				tch = tbc[3];
			
			apdat_.resCom_.DrawSeb(g, tcx, tcy, 48, 0);
			surface.GameView.AddTouch(g, surface.GameView.ID_KEYCLICK, tcx, tcy, tcw, tch, surface.GameView.KEYID_SOFT1,
						  TouchOption.Create().Margin(0, 10, 10, 10));

			#endregion
			
			int desc_w = 140;
			int desc_h = 100;
			// The detail panel sits just right of where the witch stops.
			int desc_x = arrivalX_ + (apdat_.IsLowAspect() ? 50 : 40);
			int desc_y = (view_.GetGameHeight() - main.AppData.UNDER_WINDOW_H) - desc_h - 10;
			
			int desc_mx = 25;
			int desc_my = 22;
			int desc_dw = desc_w / 2;
			int desc_sty = 16;
			int desc_scnt = 0;
			int setubi_scale = 65;
			
			if (weaponList_.Length != 0) {
				int setubi_id = weaponList_[selCane_];
				EquipmentData setubi_data = apdat_.equipmentData_[setubi_id];
			
				int window = main.AppData.RESSHOP_SEB_WINDOW_CANE;
				apdat_.resShop_.DrawSeb(g, desc_x, desc_y, window);
			
				apdat_.DrawScaledSprites(
					g,
					desc_x + desc_mx, desc_y + desc_my,
					apdat_.resEquipment_.seb[0],
					apdat_.resEquipment_.img,
					setubi_data.icon_,
					setubi_scale);
			
				desc_mx = 55;

				g.SetColor(main.AppData.COLOR_WHITE);
				g.DrawString(setubi_data.name_, desc_x + desc_mx, desc_y + desc_my, 33);
			
				desc_mx = 5;
				desc_my = 74;
			
				TextLayout.Draw(
					g,
					setubi_data.explain_,
					desc_x + desc_mx,
					desc_y + desc_my,
					desc_w - desc_mx * 2,
					32,
					main.AppData.COLOR_WHITE,
					4,
					33);

				desc_mx = desc_w / 10;
				desc_my = 49;
			
				// Only non-zero stats are drawn, two per row; with desc_mx 140 / 10 = 14, the
				// third shown stat goes to desc_x + 14, desc_y + 49 + 16.
				for (int i = 0; i < setubi_data.status_.Length; i++) {
					if (setubi_data.status_[i] == 0) {
						continue;
					}
				
					int status_x = desc_x + desc_mx + ((desc_scnt % 2) * desc_dw);
					int status_y = desc_y + desc_my + ((desc_scnt / 2) * desc_sty);
				
					g.SetColor(main.AppData.COLOR_WHITE);
					g.DrawString(setubi_data.STATUSNAME[i], status_x, status_y, 33);
					g.SetColor(main.AppData.COLOR_TEXT_SKYBLIE);
					g.DrawString("+" + setubi_data.status_[i], status_x + desc_w / 3, status_y, 36);
					desc_scnt++;
				}
			}
			
			data.Character witch = apdat_.characters_[main.AppData.WITCH_ID];
			// The walk motion frame follows loopCounter_, and witchDirection_ is switched to 1
			// when the witch walks out.
			apdat_.DrawScaledHuman(g, (int)witchX_, (int)witchY_, main.AppData.BODYSET_WALK, apdat_.GetCharaMotionFrame(witchDirection_, loopCounter_),
			                       witch.id_, 200);

			int headSeb = 29;
			short[] bh = apdat_.resCom_.seb[headSeb].GetBoundingRect(0);
			int bhw = bh[2], bhh = bh[3];

			apdat_.DrawTopBar(g, false, false);
			apdat_.DrawCrystalBar(g, 1, bhh + 22 + 1);

			if (isTouch_ && !isModoru_) {
				// Indexing is safe here because isTouch_ can only be set in the loop over a
				// non-empty weaponList_.
				if (witch.equipCane_ == weaponList_[selCane_]) {
					apdat_.DrawFukidashi(g, (int)witchX_, (int)witchY_ - 50, main.AppData.FUKIDASHI_SOUBICYU, 0);
				}
			}
			
			g.EndGLRender(false);
		}
		
		/// <summary>
		/// The labels are applied before state_ changes, and a null row skips them.
		/// </summary>
		public void ChangeState(int state)
		{
			int[] sls = softLabels_[state];
			if (sls != null) {
				base.SetSoftLabel(main.AppData.softLabels_[sls[0]],
				             main.AppData.softLabels_[sls[1]], null, null);
			}
			state_ = state;			
		}

		public override void SetTouchValue(int type, int value)
		{
			// Keeps the upper 16 bits, so 786432 | 3 is reduced to 786432.
			type = (int)(type & 0xffff0000L);
			switch (type) {
				case 786432:
					selCane_ = value;
					break;
				default:
					base.SetTouchValue(type, value);
					break;
			}
		}
		
		public override int GetTouchValue(int type, int index)
		{
			type = (int)(type & 0xffff0000L);
			switch (type) {
				case 786432:
					return selCane_;
				default:
					return base.GetTouchValue(type, index);
			}
		}
		
		public override bool OnTouchEvent(TouchEvent e)
		{
			TouchComponent tc = e.component;
			// Camera touches return false and list touches return true; both are forwarded to the
			// scroll list when it exists.
			if (tc.id == surface.GameView.ID_CAMERA) {
				if (scrollList_ != null) {
					scrollList_.OnTouchCamera(e.type, tc.value, e);
				}
				return false;
			} else if (tc.id == surface.GameView.ID_LIST) {
				if (scrollList_ != null) {
					scrollList_.OnTouchList(e.type, tc.value, e);
				}
				return true;
			} else {
				return true;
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

			// Because resShop_ is reset to null, the next Init reloads it.
			if (apdat_.resShop_ != null) {
				apdat_.resShop_.Dispose();
			}
			apdat_.resShop_ = null;
			
			return true;
		}
		
		private delegate void ScrollListElementRenderMethod(Graphics g, int index, int x, int y);
	}
}
