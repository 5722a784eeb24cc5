using System;
using kairo.common.cfg;
using kairo.unity.form;
using kairo.unity.io;
using kairo.unity.surface;
using kairo.unity.ui;
using kairo.unity.util;
using data;
using main;

namespace form
{
	/// <summary>
	/// Stage-selection screen. Init loads resources and places the walking character, Update moves
	/// the character and handles key pulses that lead to the quest, area or select forms, Draw lays
	/// out one signboard per reached stage and registers touch regions, and SetTouchValue stores
	/// the chosen stage index.
	/// </summary>
	public class SelectStageForm : MyFormBase
	{
		public static int	STATE_MAIN			= 0;
		public const int	UNDERBAR = 67;
		/// <summary>
		/// errFunc_ and errLine_ are set at the start of Update and are read only by ToString.
		/// </summary>
		private int			errFunc_;
		private int			errLine_;
		public int			state_;
		/// <summary>
		/// witchX_ advances toward witchArrivalX_ in Update, and Draw shows the speech bubble only
		/// once witchX_ has reached it.
		/// </summary>
		private float			witchX_;
		private float			witchArrivalX_;
		private float			witchY_;
		private int			witchFrame_;
		public int			frame_;
		public int			selStage_;
		/// <summary>
		/// loopCounter_ drives the character motion frames and the marker animation in Draw.
		/// </summary>
		private int			loopCounter_;
		private int			area_;
		/// <summary>
		/// This table is indexed by state, and each row holds two indices into AppData.softLabels_.
		/// Only state 0 (STATE_MAIN) has a row, so ChangeState needs that index.
		/// </summary>
		private static int[][] softLabels_ = new int[][]{ new int[]{3, 0} };
		
		internal SelectStageForm() : base(AppData.FORMID_SELECTSTAGE)
		{
		}
		
		public override string ToString()
		{
			return "SelectStageForm:" + this.state_ + "," + this.errFunc_ + "," + this.errLine_;
		}
		
		public override bool Init()
		{
			base.Init();
			this.canvas_.SetBackground(kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255));
			// The selection resources stay in apdat_ between entries. Finish disposes them and
			// sets the field to null, so the next Init reloads them.
			if (this.apdat_.resSelectStage_ == null) 
			{
				this.apdat_.resSelectStage_ = new ResourceManager().SetRecordNameBits(0);
				this.apdat_.resSelectStage_.Load(RecordStore.ReadRecord(1, 13), 3);
			}
			this.apdat_.resBg_ = new ResourceManager("img4.inf", null, null, null, null, null, null);
			this.apdat_.resBg_.Load(RecordStore.ReadRecord(1, 0), 3);
			this.frame_ = 0;
			this.selStage_ = 0;
			this.loopCounter_ = 0;
			// area_ comes from save slot 8 and indexes apdat_.areaData_ in Draw.
			this.area_ = this.apdat_.save_.ints[8];
			// With flag 1024 off, the character starts off-screen at -25 and walks in. With it on,
			// the character starts at its arrival point, which is 60, or 45 on low-aspect screens.
			if (!this.apdat_.FlagCheck(1024)) 
			{
				this.witchX_ = -25.0f;
				this.witchArrivalX_ = (!this.apdat_.IsLowAspect()) ? 60 : 45;
			}
			else 
			{
				this.witchX_ = (!this.apdat_.IsLowAspect()) ? 60 : 45;
				this.witchArrivalX_ = (!this.apdat_.IsLowAspect()) ? 60 : 45;
			}
			this.witchY_ = this.view_.GetGameHeight() - 80;
			this.ChangeState(SelectStageForm.STATE_MAIN);
			// A save failure is only logged under Config.PRINT, and Init still returns true.
			try 
			{
				this.apdat_.SaveGame();
				this.apdat_.SaveSystem();
			}
			catch (Exception ex) 
			{
				if (Config.PRINT) 
				{
					Log.Info(ex);
				}
			}
			this.apdat_.FlagOn(256);
			return true;
		}
		
		public override bool Update()
		{
			this.errFunc_ = 1;
			this.errLine_ = 0;
			base.Update();
			if (!this.apdat_.FlagCheck(256)) 
			{
				this.apdat_.FlagOn(256);
			}
			this.frame_++;
			// The modulo wraps the counter to 0 on reaching int.MaxValue, so the next increment
			// never overflows.
			this.loopCounter_ = (this.loopCounter_ + 1) % int.MaxValue;
			if (this.frame_ > 20) 
			{
				this.witchFrame_++;
				// Movement starts after 20 frames. The step is a third of the remaining distance
				// bounded by 2 and 3, and ClampMax stops x at the arrival point. For example, from
				// -25 to 60 the raw step is 85 / 3 ≈ 28.3, which is bounded to 3.
				float step = AppData.Clamp((this.witchArrivalX_ - this.witchX_) / 3f, 2f, 3f);
				this.witchX_ = AppData.ClampMax(this.witchX_ + step, this.witchArrivalX_);
			}
			if (this.canvas_.CheckKeyPulse(1048576)) 
			{
				this.apdat_.PlaySe(AppData.RESSOUND_SE_BUTTON);
				// The chosen stage goes into save slot 9 before either branch, so it is kept
				// whether the quest starts or a dialog appears.
				this.apdat_.save_.ints[9] = this.selStage_;
				// With no stamina, the code pushes a refill dialog if CheckCrystal passes for
				// NEED_CRYSTAL, and otherwise runs event 126. In both cases this form stays
				// current.
				if (this.apdat_.GetStamina() <= 0) 
				{
					if (this.apdat_.CheckCrystal(AppData.NEED_CRYSTAL)) 
					{
						SubForm continueDialog = SubForm.MakeDialog(3, "クリスタル" + AppData.NEED_CRYSTAL + "個でスタミナを<br>" + "全回復しますか？", "はい\tいいえ");
						this.formMan_.Push(continueDialog);
					}
					else 
					{
						this.apdat_.ExecEvent(126);
					}
				}
				else 
				{
					// Stamina is spent and both saves are written before the quest form replaces
					// this one.
					this.apdat_.UseStamina(1);
					try 
					{
						this.apdat_.SaveGame();
						this.apdat_.SaveSystem();
					}
					catch (Exception ex) 
					{
						if (Config.PRINT) 
						{
							Log.Info(ex);
						}
					}
					return this.formMan_.ChangeCurrentForm(this.apdat_.frmQuest_);
				}
			}
			if (this.apdat_.IsPushSoftLabel(3)) 
			{
				this.apdat_.PlaySe(AppData.RESSOUND_SE_BUTTON);
				return this.formMan_.ChangeCurrentForm(this.apdat_.frmSelectArea_);
			}
			if (this.canvas_.CheckKeyPulse(4194304)) 
			{
				this.apdat_.PlaySe(AppData.RESSOUND_SE_BUTTON);
				// Save slots 10 and 11 are set to 40 and 0 before the form switches to frmSelect_.
				this.apdat_.save_.ints[10] = 40;
				this.apdat_.save_.ints[11] = 0;
				return this.formMan_.ChangeCurrentForm(this.apdat_.frmSelect_);
			}
			// This point is reached only on frames that don't leave the form, so the BGM call
			// repeats every such frame.
			int bgmID = AppData.RESSOUND_BGM_MAIN_02;
			this.apdat_.PlayBgm(bgmID);
			if (Config.DEBUG && this.canvas_.CheckKeyPulse(1)) 
			{
				// An errFunc_ of -1 records that Update left through the debug form.
				this.errFunc_ = -1;
				return this.formMan_.Push(new DebugForm());
			}
			return true;
		}
		
		public override void Draw(Graphics g)
		{
			g.BeginGLRender(true);
			base.Draw(g);
			AreaData areaData = this.apdat_.areaData_[this.area_];
			g.SetColor(0, 0, 0);
			g.FillRect(0f, 0f, this.view_.GetGameWidth(), this.view_.GetGameHeight());
			// The ground strip is tiled across the width at the sprite's width step, which is
			// element 4 of the exploreArea_ sprite record. Each tile draws frame area_.
			int bgWidth = this.apdat_.resBg_.seb[2].GetSprite(this.apdat_.exploreArea_, 0)[4];
			for (int i = 0; i < this.view_.GetGameWidth(); i += bgWidth)
			{
				this.apdat_.resBg_.DrawSeb(g, i, this.view_.GetGameHeight() - UNDERBAR, 2, this.area_);
			}
			int backSet = 48;
			short[] boundingRect = this.apdat_.resCom_.seb[backSet].GetBoundingRect(1);
			int backW = boundingRect[2];
			int backH = boundingRect[3];
			// The back button is right-aligned at VIEW_W minus its width. Its touch region is
			// registered with extra margins.
			int backX = AppData.VIEW_W - backW;
			int backY = AppData.VIEW_Y;
			this.apdat_.resCom_.DrawSeb(g, backX, backY, backSet, 1);
			surface.GameView.AddTouch(g, surface.GameView.ID_KEYCLICK, backX, backY, backW, backH, surface.GameView.KEYID_SOFT2, TouchOption.Create().Margin(0, 10, 10, 10));
			this.apdat_.resSelectStage_.DrawSeb(g, this.view_.GetGameWidth() / 2, AppData.VIEW_Y + 20, AppData.RESSELECTSTAGE_SEB_SIGNBOARD, 2);
			boundingRect = this.apdat_.resSelectStage_.seb[AppData.RESSELECTSTAGE_SEB_SIGNBOARD].GetBoundingRect(0);
			int signW = boundingRect[2];
			int signH = boundingRect[3];
			// Signs stack at sign height plus 5. Odd indices shift 20 left and use frame 1, and
			// even indices shift 20 right, which gives a zigzag. For example, j = 1 sits at
			// centre−20 and VIEW_Y + 60 + signPitch.
			int signPitch = signH + 5;
			for (int j = 0; j < areaData.arrivalStage_; j++)
			{
				QuestData[] stageData = areaData.events_[j];
				int signX = this.view_.GetGameWidth() / 2 + ((j % 2 != 0) ? -20 : 20);
				int signY = AppData.VIEW_Y + ((!this.apdat_.IsLowAspect()) ? 60 : 40) + j * signPitch;
				this.apdat_.resSelectStage_.DrawSeb(g, signX, signY, AppData.RESSELECTSTAGE_SEB_SIGNBOARD, (j % 2 != 0) ? 1 : 0);
				this.apdat_.resSelectStage_.DrawSeb(g, signX + ((j % 2 != 0) ? -15 : 0), signY + signH / 2, AppData.RESSELECTSTAGE_SEB_STAGE_STR, 0);
				this.apdat_.DrawNumImage(g, 50, j + 1, signX + ((j % 2 != 0) ? 15 : 30), signY + signH / 2, 0, 34);
				// SetTouchValue masks the type to its upper 16 bits to match VALUE_SELECT and
				// stores the value in selStage_.
				surface.GameView.AddTouch(g, surface.GameView.ID_SLIST, signX - signW / 2, signY, signW, signH, surface.GameView.VALUE_SELECT | j, TouchOption.Create(16).Margin(5, 5, 5, 5));
				// An uncleared stage shows the resCom_ set 15 marker, which advances one frame
				// every 4 counter ticks and wraps at its frame count. A cleared stage shows frame
				// 1 of the stage-string set instead.
				if (areaData.stageDetail_[j][AreaData.DETAIL_CLEAR_COUNT] == 0)
				{
					this.apdat_.resCom_.DrawSeb(g, signX - 40 + ((j % 2 != 0) ? -15 : 0), signY - signH / 4, 15, this.loopCounter_ / 4 % this.apdat_.resCom_.seb[15].GetMaxFrame());
				}
				else
				{
					this.apdat_.resSelectStage_.DrawSeb(g, signX + ((j % 2 != 0) ? 15 : 30), signY, AppData.RESSELECTSTAGE_SEB_STAGE_STR, 1);
				}
			}
			Character character = this.apdat_.characters_[7];
			// With flag 1024 off, the character uses the walk pose and the DOKOIKU bubble. With it
			// on, it uses the happy pose and the STAGEHAKKEN bubble, drawn 5 pixels higher.
			if (!this.apdat_.FlagCheck(1024)) 
			{
				this.apdat_.DrawScaledHuman(g, (int)this.witchX_, (int)this.witchY_, AppData.BODYSET_WALK, this.apdat_.GetCharaMotionFrame(0, this.loopCounter_), character.id_, 150);
				if (this.witchX_ >= this.witchArrivalX_) 
				{
					this.apdat_.DrawFukidashi(g, (int)this.witchX_, (int)this.witchY_ - 35, AppData.FUKIDASHI_DOKOIKU, 0);
				}
			}
			else 
			{
				this.apdat_.DrawScaledHuman(g, (int)this.witchX_, (int)this.witchY_, AppData.BODYSET_HAPPY, this.apdat_.GetCharaMotionFrame(6, this.loopCounter_), character.id_, 150);
				if (this.witchX_ >= this.witchArrivalX_) 
				{
					this.apdat_.DrawFukidashi(g, (int)this.witchX_, (int)this.witchY_ - 40, AppData.FUKIDASHI_STAGEHAKKEN, 0);
				}
			}
			this.apdat_.DrawTopBar(g, true, true);
			this.apdat_.DrawScoreBar(g, this.view_.GetGameWidth(), this.view_.GetGameHeight() - UNDERBAR);
			this.apdat_.resCom_.DrawSeb(g, 0f, this.view_.GetGameHeight(), 29, 1);
			this.apdat_.DrawCrystalBar(g, 1, this.view_.GetGameHeight() - UNDERBAR);
			this.apdat_.DrawStatusBar(g, this.view_.GetGameWidth() / 2 - 62, this.view_.GetGameHeight() - UNDERBAR + 6);
			g.EndGLRender(false);
		}
		
		public void ChangeState(int state)
		{
			int[] labels = SelectStageForm.softLabels_[state];
			if (labels != null) 
			{
				this.SetSoftLabel(AppData.softLabels_[labels[0]], AppData.softLabels_[labels[1]], null, null);
			}
			this.state_ = state;
		}
		
		public override void SetTouchValue(int type, int value)
		{
			// Only the upper 16 bits select the case, so any value combined with VALUE_SELECT
			// reaches the first branch.
			type = (int)(type & 0xFFFF0000);
			switch (type)
			{
			case surface.GameView.VALUE_SELECT:
				this.selStage_ = value;
				break;
			default:
				base.SetTouchValue(type, value);
				break;
			}
		}
		
		public override int GetTouchValue(int type, int index)
		{
			// 4294901760L equals 0xFFFF0000, the same mask that SetTouchValue uses.
			type = (int)(type & 4294901760L);
			int num = type;
			int result;
			switch (num)
			{
			case surface.GameView.VALUE_SELECT:
				result = this.selStage_;
				break;
			default:
				result = base.GetTouchValue(type, index);
				break;
			}
			return result;
		}
		
		/// <summary>
		/// Returning true here handles no touch itself. Stage selection arrives through
		/// SetTouchValue.
		/// </summary>
		public override bool OnTouchEvent(TouchEvent e)
		{
			return true;
		}
		
		public override bool Resume()
		{
			base.Resume();
			return true;
		}
		
		public override bool Finish()
		{
			base.Finish();
			if (this.apdat_.resSelectStage_ != null) 
			{
				this.apdat_.resSelectStage_.Dispose();
			}
			this.apdat_.resSelectStage_ = null;
			// Clearing flag 1024 makes the next Init start the character off-screen for the
			// walk-in.
			if (this.apdat_.FlagCheck(1024)) 
			{
				this.apdat_.FlagOff(1024);
			}
			return true;
		}
	}
}
