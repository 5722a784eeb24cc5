/*
 * Runs the weapon shop screen. Init loads the shop resource into the shared app data if it is
 * absent, collects the ids of found weapons still for sale, and sizes a scroll list to them. Each
 * frame, Update walks the shop character in or out, buys the selected item on the confirm key, and
 * switches to the select form once the character has walked back off screen. Draw renders the
 * list, the selected item's status window and the buttons. It registers list touches tagged 786432
 * | index, and SetTouchValue and GetTouchValue match that tag to set or read selItem_. Finish
 * disposes the shop resource, so the next Init loads it again.
 */
namespace form{
using System;
using java.lang;
using java.util;
using kairo.common.cfg;
using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.io;
using kairo.unity.math;
using kairo.unity.util;
using kairo.unity.surface;
using main;
using data;
using ext.util;
using surface;

//=====================================================
//
// WeaponShopFormクラス.
//
//=====================================================
public class WeaponShopForm : MyFormBase{
	/// <summary>
	/// This is the only state. ChangeState uses it as a row index into softLabels_, so any new
	/// state needs a matching row there.
	/// </summary>
	public static int STATE_MAIN = 0;
	//---------------------------
	// 定数群.
	//---------------------------
	public int CHOISE_FRAME_W	= 98;
	/// <summary>
	/// This is the height of one list button. The scroll list gets this plus 2 as its element
	/// height, and Draw uses it as the height of each element's touch rectangle.
	/// </summary>
	public int CHOISE_FRAME_H	= 32;
	/// <summary>
	/// Signature for a callback that draws one list element, or its background, for an index at a
	/// given position.
	/// </summary>
	delegate void ScrollListElementRenderMethod(Graphics g, int index, int x, int y);
	GameView	touchPanel_;
	/// <summary>
	/// Progress markers shown by ToString. Update sets errFunc_ to 1 on entry and to -1 just before
	/// pushing the debug form.
	/// </summary>
	private int errFunc_, errLine_;
	//---------------------------
	// インスタンス変数.
	//---------------------------
	public	int		state_;
	/// <summary>
	/// An index into ary_, not an item id. Touch input sets it through SetTouchValue. A purchase
	/// can shrink ary_ without changing this index, which is why Update and Draw check it against
	/// ary_.Size() first.
	/// </summary>
	public	int		selItem_;
	/// <summary>
	/// Feeds the character's walk animation frame and wraps back to 0 so it never goes negative.
	/// </summary>
	private int		loopCounter_;
	/// <summary>
	/// The x where the walking-in character stops. The status window is also placed relative to it.
	/// </summary>
	private float	arrivalX_;
	/// <summary>
	/// The character's position. It starts at x = -20, left of the screen edge.
	/// </summary>
	private float	witchX_, witchY_;
	/// <summary>
	/// Counts frames since Init. Blinking sprites step every 4 frames through frame_/4, and the
	/// greeting bubbles wait until this passes 10.
	/// </summary>
	public	int		frame_;
	/// <summary>
	/// Set in Draw the first time the selected element is touched after the character has arrived.
	/// Nothing in this form clears it after Init. Until it is set, neither the buy button nor the
	/// status window is drawn.
	/// </summary>
	public	bool	isTouch_;
	/// <summary>
	/// Set by the back button. It switches movement to walking out and swaps the greeting bubbles
	/// for farewell ones.
	/// </summary>
	public	bool	isModoru_;
	public	int		witchDirection_;
	/// <summary>
	/// JInteger item ids currently on sale, in display order. Each id also indexes itemData_
	/// directly. An id is removed when its item sells out.
	/// </summary>
	public Vector			ary_;
	public int[]			list_;
	/// <summary>
	/// An int snapshot of ary_ taken in Init. It never shrinks, so Draw bounds its loops by both
	/// this and ary_.Size(). At sell-out it lists the items whose new_ flag is cleared.
	/// </summary>
	public int[]			weaponList_;
	private ScrollList	scrollList_;
	private ScrollListElementRenderMethod ScrollListElementRender;
	private ScrollListElementRenderMethod ScrollListBgRedner;


	//==================================
	//
	// SOFTLABELの定義セット.
	//
	//==================================
    static int[][] softLabels_ = {
        // STATE_MAIN = 0.
        new int[] { 3, 0},
    };

	//=========================
	//
	// コンストラクタ.
	//
	//=========================
	internal WeaponShopForm() : base(AppData.FORMID_EQUIPMENT){}


	//=========================
	//
	// to String.
	//
	//=========================
	public override string ToString(){
		return "WeaponShopForm:" + state_ + "," + errFunc_ + "," + errLine_;
	}


	//=========================
	//
	// 初期化処理.
	//
	//	必要に応じてオーバーライドしてください.
	//
	//=========================
	public override bool Init(){
		base.Init();
		canvas_.SetBackground(Graphics.GetColorOfRGB(255, 255, 255));
		//---------------------------
		// リソース読み込み.
		//---------------------------
		if(apdat_.resShop_ == null){
			// Loaded only when missing, because Finish disposes the resource and nulls the field,
			// so every entry to the shop reloads it.
			apdat_.resShop_ = (new ResourceManager()).SetRecordNameBits(0);
			apdat_.resShop_.Load( RecordStore.ReadRecord(1, 14), 3);
		}
		//---------------------------
		// 表示
		//---------------------------
		ary_ = new Vector();
		// Keeps weapons the player has found with a non-zero saleNum_. A negative saleNum_ also
		// passes, and because Update only decrements positive counts, such an item never reaches 0
		// and stays listed however often it is bought.
		for(int i = 0; i < apdat_.itemData_.Length; i++){
			ItemData item = apdat_.itemData_[i];
			if(item == null || item.state_ != ItemData.STATE_FINDED || item.category_ != ItemData.CATEGORY_WEAPON) continue;
			if(item.saleNum_ == 0) continue;
			ary_.AddElement(new JInteger(item.id_));
		}
		// Taken before any purchase, so it keeps every id that was listed at entry.
		weaponList_ = apdat_.IntegerVectorToIntAry(ary_);

		//---------------------------
		// 各種変数の初期化.
		//---------------------------
		touchPanel_		= GameView.GetInstance();
		selItem_		= 0;
		loopCounter_	= 0;
		arrivalX_		= 40;
		// Starts at x = -20 so the character walks in from the left toward arrivalX_ = 40.
		witchX_			= -20;
		witchY_			= view_.GetGameHeight() - 156;
		frame_			= 0;
		isTouch_		= false;
		isModoru_		= false;
		witchDirection_	= 0;
		// スクロールリストの初期化
		scrollList_ = new ScrollList(2, 3, ary_.Size(), ary_.Size(), CHOISE_FRAME_H + 2, 3, 786432, 20, true);

		apdat_.FlagOff(256);
		// Sets the soft labels for the main state before the first frame.
		ChangeState(STATE_MAIN);
		return true;
	}


	//=========================
	//
	// 更新.
	//
	//	true  ・・・ 通常通り.
	//
	//=========================
	public override bool Update(){
		// Marks that Update has started for this frame.
		errFunc_ = 1; errLine_ = 0;
		base.Update();
		if(apdat_.FlagCheck(256)){
			apdat_.FlagOff(256);
		}
		//---------------------------
		if(dialog_ != null){
			// While a dialog, such as the not-enough-crystals message, has a result of 0, the
			// frame stops here, so no movement or key input is handled. A non-zero result drops
			// the dialog, and the frame continues.
			if( dialog_.result_ == 0) return true;
			dialog_ = null;
		}
		//---------------------------
		int scroll = scrollList_.Update(true);
		frame_ ++;
		// The modulo sends the counter back to 0 when it reaches int.MaxValue, instead of
		// overflowing to a negative value.
		loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
		apdat_.resCom_.seb[ 5 ].Frame();
		//---------------------------
		if( !apdat_.CheckAlreadyEvent( (int)AppData.EVENT.W_SHOP ) ){
			apdat_.ExecEvent( (int)AppData.EVENT.W_SHOP );
		}
		//---------------------------
		// 動き系処理.
		//---------------------------
		if(!isModoru_){
			// The step is a third of the remaining gap, bounded to 3..4, and ClampMax stops it
			// exactly at arrivalX_. Example: from -20 the gap is 60, and 60/3 = 20 becomes 4. Near
			// the end, a gap of 6 gives 2, which becomes 3.
			float distance = AppData.Clamp((arrivalX_ - witchX_)/3, 3, 4);
			witchX_ = AppData.ClampMax(witchX_ + distance, arrivalX_);
		} else{
			// Direction 1 turns the walk animation around for leaving.
			witchDirection_ = 1;
			float distance = AppData.Clamp((-20 - witchX_)%3, 4, 4);
			witchX_ = AppData.ClampMin(witchX_ - distance, -20f);
			// The form switches before the -20 floor is reached. From 40, at 4 per frame, x is 40
			// - 4*14 = -16 after 14 frames, which is the first value below -15. Returning here
			// also skips this frame's key input.
			if(witchX_ < -15.0f){
				return formMan_.ChangeCurrentForm(apdat_.frmSelect_);
			}
		}
		//--------------------
		// ボタン入力.
		//--------------------
		// A・決定ボタンが押下された.
		if(canvas_.CheckKeyPulse(4194304)
		&& ary_.Size() > 0 && selItem_ < ary_.Size()){
			// The size checks guard against an empty list and against a selItem_ left past the end
			// after a sell-out.
			ItemData item = apdat_.itemData_[ ((JInteger)ary_.ElementAt(selItem_)).IntValue() ];
			// Too few crystals pushes a dialog and returns without buying. The dialog then blocks
			// later frames until it has a result.
			if( apdat_.CheckCrystal( item.price_ ) == false ){
				return base.Push(SubForm.MakeDialog("クリスタルが足りません"));
			}
			//---------------------
			// 購入処理.
			//---------------------
			apdat_.SubCrystal(item.price_);
			// buyNum_ counts every purchase. stock_ grows only for items with FLAG_USE.
			item.buyNum_ ++;
			if(item.saleNum_ > 0) item.saleNum_ --;
			if(item.Check(ItemData.FLAG_USE)) item.stock_ ++;
			if(item.saleNum_ == 0){
				// Removes every matching id, walking from the end so each removal leaves the
				// indices still to be visited unchanged. selItem_ keeps its index and may now
				// point at the following item or past the end.
				for(int i = ary_.Size() - 1; i >= 0; i--){
					int id = ((JInteger)ary_.ElementAt(i)).IntValue();
					if(id == item.id_){
						ary_.RemoveElementAt(i);
					}
				}
			}
			//---------------------
			// スクリプト処理.
			//---------------------
			SubForm script = apdat_.ExecuteScript( item.purchaseScript_, true, null, null, 0);
			// Once the last item sells out, the all-sold event runs and new_ is cleared for every
			// weapon in the entry snapshot.
			if(ary_.Size() == 0){
				apdat_.ExecEvent( (int)AppData.EVENT.W_SHOP_ALLSALE );
				
				for(int i = 0; i < weaponList_.Length; i++){
					// Ids of 0 or below are skipped.
					if(weaponList_[i] > 0){
						apdat_.itemData_[ weaponList_[i] ].new_ = false;
					}
				}
			}
		}
		//--------------------
		// もどるボタンが押下された.
		//--------------------
		if(apdat_.IsPushSoftLabel(3)){
			// Only starts the walk-out. The form change happens in the movement code a few frames
			// later.
			apdat_.PlaySe(AppData.RESSOUND_SE_BUTTON);
			isModoru_ = true;
		}
		int bgm = AppData.RESSOUND_BGM_MAIN_01;
		// Requested on every frame, not only on entry.
		apdat_.PlayBgm(bgm);

		// Debug builds only: the key pushes the debug form on top of the shop.
		if(Config.DEBUG){
			//--------------------
			// ボタン入力.
			//--------------------
			// Z: ステータス.
			if( canvas_.CheckKeyPulse(1) ){
				errFunc_ = -1;
				return formMan_.Push(new DebugForm() );
			}
		}
		return true;
	}


	//=========================
	//
	// 表示.
	//
	//=========================
	public override void Draw(Graphics g){
		// Opens a GL render pass. The EndGLRender call at the end of Draw closes it.
		g.BeginGLRender(true);
		base.Draw(g);
		// Clears the whole screen to black, then draws the background and the lower window sprites
		// over it.
		g.SetColor(0, 0, 0);	g.FillRect(0,0, view_.GetGameWidth(), view_.GetGameHeight() );
		apdat_.resShop_.DrawSeb(g, 0, (view_.GetGameHeight() - AppData.UNDER_WINDOW_H), AppData.RESSHOP_SEB_BG, 1);
		apdat_.resShop_.DrawSeb(g, view_.GetGameWidth()/2, view_.GetGameHeight(), AppData.RESSHOP_SEB_WINDOW);
		//---------------------------
		int py = view_.GetGameHeight() - (145);
		// Centers two buttons' widths. For example, with a game width of 320, px = (320 - 196) / 2
		// = 62.
		int px = (view_.GetGameWidth() - (2*CHOISE_FRAME_W)) / 2;
		int py2 = py + 5;
		//---------------------------
		int curScroll		= scrollList_.GetScroll();
		int scrollListW		= scrollList_.GetWidth();
		int scrollListH		= scrollList_.GetHeight();
		int scrollAreaW		= scrollList_.GetAreaWidth();
		int scrollAreaH		= scrollList_.GetAreaHeight();
		// Column spacing uses the element width minus 10.
		int elementW		= scrollList_.GetElementWidth() - 10;
		int elementH		= scrollList_.GetElementHeight();
		int columnSpace		= scrollList_.GetColumnSpace();
		int areaW			= columnSpace*elementW - scrollList_.GetColumnSpace() + scrollList_.GetMargin()[1];
		// Each list element's touch area and the clip region start at py. PopClip after the loop
		// must match ClipRect.
		scrollList_.DrawScrollBar(g, view_.GetGameWidth() - 7 , py);
		scrollList_.AddAreaTouch (g , AppData.VIEW_X  , py , view_.GetGameWidth() );
		scrollList_.ClipRect	 (g , AppData.VIEW_X  , py , view_.GetGameWidth() );
		// Both bounds are needed because ary_ can be shorter than the entry snapshot after
		// sell-outs.
		for(int i = 0; i < weaponList_.Length; i ++){
			if(i >= ary_.Size()) break;
			// Column is i % width and row is i / width, shifted by the scroll offset. With a width
			// of 2, i = 3 lands in column 1, row 1.
			int _px	= px + (i%scrollListW)*(elementW + CHOISE_FRAME_W);
			int _py	= py2 + (i/scrollListW)*elementH + curScroll;
			// Skips elements that lie wholly above or below the visible area.
			if((_py + elementH < py2) || (_py > py2 + scrollAreaH)){
				continue;
			}
			//---------------------------
			int id = ((JInteger)ary_.ElementAt(i)).IntValue();
			ItemData item = apdat_.itemData_[ id ];
			// Affordable items are drawn normally with black text. Others are drawn under render
			// mode (1, 128, 64) with red text. The mode is then reset to (0, 255, 0) so later
			// drawing is unaffected.
			if( apdat_.CheckCrystal( item.price_ ) ){
				apdat_.resShop_.DrawSeb(g, _px, _py, AppData.RESSHOP_SEB_BUTTON);
				apdat_.DrawScaledSprites(g, _px + 10, _py + 15, apdat_.resEquipment_.seb[0], apdat_.resEquipment_.img, item.icon_, 60);
				g.SetColor( AppData.COLOR_FONT_BLACK);
			} else{
				g.SetColor(Graphics.GetColorOfRGB(0,0,0));
				g.SetRenderMode(1, 128, 64);
				apdat_.resShop_.DrawSeb(g, _px, _py, AppData.RESSHOP_SEB_BUTTON);
				apdat_.DrawScaledSprites(g, _px + 10, _py + 15, apdat_.resEquipment_.seb[0], apdat_.resEquipment_.img, item.icon_, 60);
				g.SetRenderMode(0, 255, 0);
				g.SetColor( AppData.COLOR_TEXT_RED );
			}
			apdat_.DrawScaledSprites(g, _px + 28, _py + 17, apdat_.resCom_.seb[ 64 ], apdat_.resCom_.img, 0, 80);
			g.DrawString(item.name_, _px + 25, (_py + 3), 1);
			// The price is drawn with the 個 suffix.
			g.DrawString(item.price_ + "個", _px + 35, (_py + 17), 1);
			//---------------------------
			// NEW表示.
			if(item.new_){
				// The badge advances one animation frame every 4 frames and wraps at the sprite's
				// frame count.
				apdat_.resCom_.DrawSeb(g, _px - 6, _py - 2, 15, frame_/4%apdat_.resCom_.seb[15].GetMaxFrame());
			}
			//---------------------------
			// 選択中カーソル.
			if(selItem_ == i){
				apdat_.resShop_.DrawSeb(g, _px - 5, _py + 10, AppData.RESSHOP_SEB_CURSOR_R, frame_/4%apdat_.resShop_.seb[AppData.RESSHOP_SEB_CURSOR_R].GetMaxFrame());
				//---------------------
				// カーソル.
				if(touchPanel_.CheckFirstTouch(10)){
					// A touch counts only once the character has reached arrivalX_. This Draw-time
					// assignment is what unlocks the buy button and the status window.
					if(!isTouch_ && arrivalX_ <= witchX_){
						isTouch_ = true;
					}
					// Draws the button a second time under render mode (1, 128, 255) as a pressed
					// overlay, then resets the mode.
					g.SetRenderMode(1, 128, 255);
					apdat_.resShop_.DrawSeb(g, _px, _py, AppData.RESSHOP_SEB_BUTTON);
					apdat_.DrawScaledSprites(g, _px + 10, _py + 15, apdat_.resEquipment_.seb[0], apdat_.resEquipment_.img, item.icon_, 60);
					g.SetRenderMode(0, 255, 0);
				}
			}
			// The type carries the index in its low bits. SetTouchValue masks these bits off to
			// recognise the list. The touch rectangle is clipped to the list area from py down to
			// the bottom.
			scrollList_.AddElementTouch(g, _px, _py, CHOISE_FRAME_W, CHOISE_FRAME_H, py , (view_.GetGameHeight() - py) , 786432 | i, 1);
		}
		scrollList_.PopClip(g);
		//------------------
		// コメント表示.
		//------------------
		if(ary_.Size() == 0){
			// With nothing left, an out-of-stock message is centered in the lower window, using
			// half the window sprite's height.
			int seb = AppData.RESSHOP_SEB_WINDOW;
			short[] rect = apdat_.resShop_.seb[seb].GetBoundingRect(0);
			int w = rect[2];	int h = rect[3];
			string str = LT("在庫切れです");
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(LF("10,,+1"), str, view_.GetGameWidth()/2, view_.GetGameHeight() - h/2, 2);
		}
		//------------------
		// 購入ボタン.
		//------------------
		if(Active() && isTouch_ && ary_.Size() != 0 && selItem_ < ary_.Size()){
			// Shown only while the form is active, after the first touch, and with a valid
			// selection. Touching it sends KEYID_SOFT2, and the margins enlarge the hit area.
			int seb = AppData.RESSHOP_SEB_BUTTON;
			short[] rect = apdat_.resShop_.seb[seb].GetBoundingRect(1);
			int w = rect[2];	int h = rect[3];
			int px1 = view_.GetGameWidth()/2;
			int py1 = view_.GetGameHeight() - 32;
			apdat_.resShop_.DrawSeb(g, px1, py1, seb, 1);
			g.SetColor(AppData.COLOR_WHITE);	g.DrawString("買う", px1, py1 + 13, 34);
			GameView.AddTouch (g, GameView.ID_KEYCLICK, px1 - w / 2, py1, w, h, GameView.KEYID_SOFT2, TouchOption.Create().Margin(30, 30, 5, 5));
		}
		//------------------
		// もどるボタン.
		//------------------
		if(Active()){
			// The back button sits at the top-left, raised 30 pixels on low-aspect screens.
			// Touching it sends KEYID_SOFT1.
			int seb = 48;
			short[] rect = apdat_.resCom_.seb[seb].GetBoundingRect(1);
			int w = rect[2];	int h = rect[3];
			int btnX = 0;
			int btnY = AppData.VIEW_Y - (apdat_.IsLowAspect()? 30: 0);
			apdat_.resCom_.DrawSeb(g, btnX, btnY, seb, 0);
			GameView.AddTouch (g, GameView.ID_KEYCLICK, btnX, btnY, w, h, GameView.KEYID_SOFT1, TouchOption.Create().Margin(0, 10, 10, 10));
		}
		//---------------------------
		for(int i = 0; i < weaponList_.Length; i ++){
			if(i >= ary_.Size()) break;
			// Only the selected element draws a status window, and only after the first touch and
			// while not leaving.
			if(isTouch_ && !isModoru_){
				int id = ((JInteger)ary_.ElementAt(i)).IntValue();
				ItemData selItem = apdat_.itemData_[ id ];
				// Equipment entries are offset by 5 from item ids, so every listed weapon id must
				// be at least 5.
				EquipmentData selEquip	= apdat_.equipmentData_[ id - 5];
				//------------------
				// アイテム説明.
				//------------------
				if(selItem_ == i){
					//----------------------------
					// ステータス表示.
					int inW = 140;
					int inH = 100;
					// Tied to arrivalX_, and moved 10 pixels further right on low-aspect screens.
					int itemstatus_x	= (int)arrivalX_ + (apdat_.IsLowAspect()? 50: 40);
					int itemstatus_y	= view_.GetGameHeight() - AppData.UNDER_WINDOW_H - inH - 10;
					int spaceX			= 25;
					int spaceY			= 22;
					int colW			=  inW/2;
					int colH			=  16;
					int col				=  0;
					int iconScale		= 65;
					int seb2			= AppData.RESSHOP_SEB_WINDOW_CANE;
					apdat_.resShop_.DrawSeb(g, itemstatus_x, itemstatus_y, seb2);
					apdat_.DrawScaledSprites(g, itemstatus_x + spaceX, itemstatus_y + spaceY, apdat_.resEquipment_.seb[0], apdat_.resEquipment_.img, selItem.icon_, iconScale);
					spaceX		 = 55;
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(selItem.name_, itemstatus_x + spaceX, itemstatus_y + spaceY, 33);
					spaceX		 = 5;
					spaceY		 = 74;
					// The explanation wraps to the window width minus 5 pixels on each side.
					kairo.unity.ui.TextLayout.Draw(g, selItem.explain_, itemstatus_x + spaceX, itemstatus_y + spaceY, inW - spaceX*2, 32, AppData.COLOR_WHITE, 4, 33);
					spaceX		 = inW/10;
					spaceY		 = 49;
					// Non-zero stats fill two columns in turn. col % 2 picks the column and col /
					// 2 the row. For example, the third shown stat (col 2) goes in the left column
					// on the second row, at x + 14 and y + 49 + 16.
					for(int j = 0; j < selEquip.status_.Length; j++){
						if(selEquip.status_[j] != 0){
							int statusX	= itemstatus_x + spaceX + (col%2)*colW;
							int statusY = itemstatus_y + spaceY + (col/2)*colH;
							g.SetColor(AppData.COLOR_WHITE);			g.DrawString(selEquip.STATUSNAME[j], statusX, statusY, 33);
							g.SetColor(AppData.COLOR_TEXT_SKYBLIE);	g.DrawString("+" + selEquip.status_[j], statusX + (inW/3), statusY, 36);
							col++;
						}
					}
				}
			}
		}
		//------------------
		// キャラクター会話.
		//------------------
		if(isModoru_){
			// While leaving, farewell bubbles follow the character.
			apdat_.DrawFukidashi(g, (int)witchX_, (int)witchY_ - 50, AppData.FUKIDASHI_MATAKIMASU, 0);
			apdat_.DrawFukidashi(g, 170, (py - 70), AppData.FUKIDASHI_ARIGATOU, 0);
        }
		else if(!isTouch_ && frame_ > 10){
			apdat_.DrawFukidashi(g, (int)witchX_, (int)witchY_ - 50, AppData.FUKIDASHI_KONNICHIHA, 0);
			apdat_.DrawFukidashi(g, 170, (py - 70), AppData.FUKIDASHI_IRASSYAI, 0);
		}
		Character chara = apdat_.characters_[ AppData.WITCH_ID ];
		// The character is drawn at scale 200, facing witchDirection_.
		apdat_.DrawScaledHuman(g, (int)witchX_, (int)witchY_, AppData.BODYSET_WALK, apdat_.GetCharaMotionFrame(witchDirection_, loopCounter_), chara.id_, 200);
		//---------------------------
		int headSeb = 29;
		// The head sprite's height places the crystal bar on normal-aspect screens.
		short[] rect2 = apdat_.resCom_.seb[headSeb].GetBoundingRect(0);
		int w2 = rect2[2];	int h2 = rect2[3];
		apdat_.DrawTopBar(g, false, false);
		//---------------------------
		if(apdat_.IsLowAspect()){
			// On low-aspect screens the crystal bar sits just above the lower window, and the
			// status bar is omitted.
			apdat_.DrawCrystalBar	(g, 1 , (view_.GetGameHeight() - AppData.UNDER_WINDOW_H) - 1);
		} else{
			apdat_.DrawCrystalBar	(g, 1 , h2 + 21);
			apdat_.DrawStatusBar	(g, view_.GetGameWidth()/2 - 17 , AppData.VIEW_Y - 20);
		}
		
		//---------------------------
		g.EndGLRender(false);
	}


	//=========================
	//
	// ステート変更.
	//
	//=========================
	public void ChangeState(int state){
		// The state indexes softLabels_ directly. The row holds two indices into
		// AppData.softLabels_ for the two labels set here.
		int[] softLabels = softLabels_[ state ];
		if( softLabels != null){
			SetSoftLabel(AppData.softLabels_[ softLabels[ 0 ] ], AppData.softLabels_[ softLabels[ 1 ] ], null, null );
		}
		state_ = state;
	}

	//=========================
	//
	// 外部・タッチ情報設定.
	//
	//=========================
	public override void SetTouchValue(int type, int value){
		// Masking the low 16 bits turns any list tag 786432 | index into 786432, as long as the
		// index is below 65536.
		type &= unchecked((int)0xffff0000);
		switch(type){
        case 786432:
			selItem_ = value;
			break;
		default:
			base.SetTouchValue(type, value);
			break;
		}
	}

	//=========================
	//
	// 外部・タッチ情報取得.
	//
	//=========================
	public override int GetTouchValue(int type, int index){
		// Uses the same masking as SetTouchValue, so every list element reports the current
		// selItem_.
		type &= unchecked((int)0xffff0000);
		switch(type){
		case 786432:
			return selItem_;
		}
		return base.GetTouchValue(type, index);
	}

	//=========================
	//
	// タッチイベント処理
	//
	//	true  ・・・ 処理完了.
	//	false ・・・ 処理中断.
	//
	//=========================
	public override bool OnTouchEvent(TouchEvent e){
		TouchComponent comp = e.component;
        switch(comp.id){
        // Camera touches go to the scroll list and return false, which the header describes as
        // interrupted. List touches return true.
        case GameView.ID_CAMERA:
            if(scrollList_ != null){
                scrollList_.OnTouchCamera(e.type, comp.value, e);
            }
            return false;

        case GameView.ID_LIST:
            if(scrollList_ != null){
                scrollList_.OnTouchList(e.type, comp.value, e);
            }
            return true;
		}
        return true;
	}
	//=========================
	//
	// 復活.
	//
	//	true  ・・・ 通常通り.
	//
	//=========================
	public override bool Resume(){
		// Adds nothing to the base resume.
		base.Resume();
		return true;
	}


	//=========================
	//
	// 終了処理.
	//
	//	true  ・・・ 終了完了.
	//
	//=========================
	public override bool Finish(){
		base.Finish();
		// Disposing and then nulling the shared field makes the next Init load the resource again.
		if(apdat_.resShop_ != null){
			apdat_.resShop_.Dispose();
		}
		apdat_.resShop_ = null;
		return true;
	}

} // class WeaponShopForm
}
