/*
 * Runs the witch character on the explore screen. Init loads its stats from character record 7 and
 * the save data. Each Update call walks it toward an arrival X, switches to an attack state when
 * it touches a live enemy, applies the enemy's damage in event mode, plays the death motion and
 * advances every effect counter. Draw picks sprites from the state and those same counters. Charge
 * builds a per-die long-press level, Attack spends it on a Magics shot and starts that die's
 * delay, and Update clears the delay later.
 */
namespace game
{
	using form;
	using java.util;
	using data;
	using main;
	using kairo.unity.graph;
	using kairo.unity.math;
	using kairo.unity.ui;
	using kairo.common.cfg;

	using System;
	
	using Graphics	= kairo.unity.ui.Graphics;

	public class Witch : ObjectBase
	{
		
		//------------------------------------------------------
		// 定数
		//------------------------------------------------------
		public const int	MAGICPRESS_TIME				= 5;								//	魔法長押し時間
		/// <summary>
		/// Cap on magicLongPress_. Each level takes MAGICPRESS_TIME Charge calls, so a full press
		/// of 20 takes 100 calls.
		/// </summary>
		public const int	MAGICPRESS_LIMIT			= 20;								//	魔法長押し上限
		public const int	MAGICPRESS_SE_COUNT			= 40;								//	魔法長押しサウンド

		/// <summary>
		/// Set by Charge each time a level is added, and cleared by Attack.
		/// </summary>
		public    bool		isLongplessSe_;		
		public    int		longplessFrame_;

		public Witch()
		{
			
			Init();
		}


		//------------------------------------------------------
		// プロパティ
		//------------------------------------------------------
		public int[]			magic_ = new int[3];				//	ダイス3種のMPレベル
		/// <summary>
		/// Every per-die array is indexed 0..2, one slot per die. magicSize_ comes from
		/// GetattackSize of the die level, and Update passes it to GetattackWait to get the delay
		/// after firing.
		/// </summary>
		public int[]			magicSize_ = new int[3];			//	魔法強度
		/// <summary>
		/// Added to magic_ to give the power of the shot in Attack.
		/// </summary>
		public int[]			magicLongPress_ = new int[3];		//	魔法長押しレベル
		public bool[]			isAttackWait_ = new bool[3];		//	攻撃後ディレイ
		/// <summary>
		/// Blocks Attack for that die. Only Init writes it in this class.
		/// </summary>
		public bool[]			isAttackInvalid_ = new bool[3];		//	使用不可
		public int[]			waitMagicFrame_ = new int[3];		//	攻撃後ディレイフレーム
		public int[]			magicFrame_ = new int[3];			//	魔法長押しフレーム

		/// <summary>
		/// Added to the maximum before the tenth is taken in HpRegene and MpRegene.
		/// </summary>
		public int				recovery_ = 0;
		/// <summary>
		/// Money read at Init. When it is nonzero, a death scatters coins and halves the saved
		/// money.
		/// </summary>
		public long				property_;
		public bool				isEnemyMistake_;
		/// <summary>
		/// Counts calls of the question-mark effect from 0 to 9, then resets.
		/// </summary>
		public int				witchMistakeFrame_ = 0;

		//------------------------------------------------------
		// プロパティ
		//------------------------------------------------------
		public int				dieFrame_						= 0;
		/// <summary>
		/// Sprite index of the death pose. It freezes at max+1 once the motion has run out.
		/// </summary>
		public int				dieDrawFrame_					= 0;
		public int				mpRecoveryFrame_				= 0;
		public int				mpRecoveryDrawFrame_			= 0;
		public int				bumpFrame_						= 0;
		public int				bumpDrawFrame_					= 0;

		public bool				isBumpEff_						= false;				// バンプエフェクト表示
		public bool				isDrawMpRecovery_				= false;				// mp回復エフェクト表示

		//------------------------------------------------------
		// プロパティ
		//------------------------------------------------------
		public int				attackEffectFrame_				= 0;
		public int				attackDrawEffectFrame_			= 0;
		public bool				isAttackDrawEffect_				= false;				// 攻撃エフェクト表示

		public int				arrivalX_;

		public void Init()
		{
			// キャラクターデータ取得
			data.Character	character = apdat_.characters_[7];
			
			// 敵情報取得
			seb_			= AppData.BODYSET_WALK;
			// Size comes from frame 0 of the walk body set and is scaled by scale_ percent, so a
			// width of 40 at 150 becomes 60.
			short[]		rect= apdat_.resChara_.seb[seb_].GetBoundingRect(0);
			int			w	= rect[2];
			int			h	= rect[3];
			int			x	= rect[0];

			baseType_		= Def.B_TYPE_HERO;
			charID_			= character.id_;
			scale_			= 150;
			x_				= -20;
			// y_ acts as the bottom edge, because GetMagicY and Draw subtract h_ from it.
			y_				= view_.GetGameHeight() - 86;
			w_				= w * scale_ / 100;
			h_				= h * scale_ / 100;
			speed_			= 0;
			state_			= Def.OBJECT_STATE_NORMAL;

			mistake_		= 5;
			hp_ = maxHp_	= character.GetStatus(Def.STATUS_MAXHP);
			mp_ = maxMp_	= character.GetStatus(Def.STATUS_MAXMP);
			def_			= character.GetStatus(Def.STATUS_DEF);
			atk_			= character.GetStatus(Def.STATUS_ATK);
			recovery_		= character.GetStatus(Def.STATUS_RECOVERY);
			property_		= apdat_.save_.lngs[Def.ARRAY_LNGS_SAVE_MONEY];

			// 白魔女のダイス情報
			for (int i = 0; i < 3; i++) {
				// Status indices 5, 6 and 7 hold the levels of the three dice.
				magic_[i]    			= character.GetStatus(5 + i);
				magicSize_[i]			= apdat_.GetattackSize(character.GetStatus(5 + i));
				magicLongPress_[i]		= 0;
				waitMagicFrame_[i]		= 0;
				isAttackWait_[i]		= false;
				isAttackInvalid_[i]		= false;
			}
		}

		public data.Character GetModel()
		{
			return apdat_.characters_[charID_];
		}

		public void HpRegene()
		{
			// Restores a tenth of (max + recovery), then clamps to the max. With maxHp_ 100 and
			// recovery_ 20, 12 HP is added.
			int hpRegene = (maxHp_+ recovery_) / 10;

			hp_ += hpRegene;
			if (maxHp_ < hp_) {
				hp_ = maxHp_;
			}
		}

		public void MpRegene()
		{
			int mpRegene = (maxMp_ + recovery_) / 10;

			mp_ += mpRegene;
			if (maxMp_ < mp_) {
				mp_ = maxMp_;
			}
		}
		
		public int GetHitX()
		{
			// The hit line sits a quarter of the width in from the left edge. The debug box in
			// Draw is built from it.
			int ret = x_ + (w_ / 4);
			return ret;
		}

		// XY座標取得 攻撃ポイント
		public int GetMagicX()
		{
			int x = x_ + (w_ / 2);
			return x;
		}
		public int GetMagicY()
		{
			int y = y_ - (h_ / 2);
			return y;
		}
		public int GetArrivalX(bool clear)
		{
			// After a clear, the target lies one body width past the right edge so the witch walks
			// off screen. Otherwise it is a sixth of the width, for example 80 on a 480 width.
			if (clear)	return view_.GetGameWidth() + w_;
			return view_.GetGameWidth() / 6;
		}

		public override bool Update(QuestForm form) {
			// Recomputed on every call, so the target moves as soon as isClear_ flips.
			arrivalX_ = GetArrivalX(form.isClear_);
			// くつの確認
			if (form.GetExploreMode() == Def.EXPLOERE_MODE_FIELD) {
				// Field mode forces the walking state on every call, whatever the previous state.
				// Passing half the screen width enables the OK button.
				if (state_ != Def.OBJECT_STATE_ARRIVAL) {
					state_ = Def.OBJECT_STATE_ARRIVAL;
				}
				if (view_.GetGameWidth() / 2 < x_) {
					QuestForm.isOkButton_ = true;
				}
			}
			// 移動
			if (state_ == Def.OBJECT_STATE_NORMAL) {
				state_ = Def.OBJECT_STATE_ARRIVAL;
			} else if (state_ == Def.OBJECT_STATE_ARRIVAL) {

				// The step is a third of the remaining distance held to the range 1..2, and the
				// result is capped at arrivalX_. A gap of 30 gives 10, which becomes 2.
				float dist = AppData.Clamp((arrivalX_ - x_) / 3, 1, 2);
				x_ = (int)AppData.ClampMax(x_ + dist, arrivalX_);

				// 至近距離に到着したら
				for (int i = 0; i < apdat_.exploreObjects_.Size(); i++) {
					ObjectBase	obj = apdat_.exploreObjects_.ElementAt(i);
					if (obj == this)				continue;
					if (obj.baseType_ != Def.B_TYPE_ENEMY )			continue;

					Enemy enemy = (Enemy)obj;

                    if (KairoMath.CheckHitRect(x_, y_, w_, h_, obj.x_ + enemy.ofsX_, obj.y_, obj.w_, obj.h_)) {
						if (enemy.isDie_)				continue;

                        //敵に攻撃を仕掛けた
                        apdat_.PlaySe(AppData.RESSOUND_SE_ENEMY_ATTACK);
						bumpFrame_		= 0;
						bumpDrawFrame_	= 0;
						isBumpEff_		= true;
						state_			= Def.OBJECT_STATE_ATTACK;
						break;
					}
				}
			} else if (state_ == Def.OBJECT_STATE_ATTACK) {
				// Damage is resolved only in event mode. Until then the witch stays in the attack
				// state.
				if (form.GetExploreMode() == Def.EXPLOERE_MODE_EVENT) {

					int atk = GetEnemyAttack();
					// When the app is already in die mode, damage is forced to 0. That shows the
					// question-mark effect instead.
					if(apdat_.exploreMode_ == Def.EXPLOERE_MODE_DIE){
						atk= 0;
					}
					if (atk !=0 ) {
						hp_ -= atk;
					}else{
						isEnemyMistake_= true;
					}
					
					if (hp_ <= 0) {
						form.SetExploreMode(Def.EXPLOERE_MODE_DIE);
						// A fatal hit knocks the witch back 10 px. A survived hit knocks it back
						// 20 px and returns it to walking, so it bumps the enemy again.
						x_ -= 10;
						if (property_ != 0) {
							for (int i = 0; i < 6; i++) {
								int rad = Util.Random(5);
								int len = Util.Random(19);

								// Each coin entry holds x, y, a random rad and len, and three
								// counters that start at 0.
								form.witchMoney_.Add(new int[] { x_, y_, rad, len, 0, 0, 0});
							}
							// Subtracts half of the current saved money, so 301 loses 150.
							apdat_.SubMoney((int)apdat_.save_.lngs[Def.ARRAY_LNGS_SAVE_MONEY] / 2);
						}
						state_ = Def.OBJECT_STATE_TO_DIE;
					} else {
						x_ -= 20;
						state_ = Def.OBJECT_STATE_ARRIVAL;
                    }
				}
			} else if (state_ == Def.OBJECT_STATE_ESCAPE) {//stoppage
			} else if (state_ == Def.OBJECT_STATE_EAT) {//stoppage
			} else if (state_ == Def.OBJECT_STATE_TO_DIE) {
				int bodySet = AppData.BODYSET_DIE;
				int motIndex = Def.MOTIONINDEX_DIE;
				// max is the sprite count of the death body set. When the motion frame passes it,
				// the pose stays at max+1 and the OK button is enabled. Otherwise dieFrame_ keeps
				// advancing.
				int max = apdat_.resChara_.seb[bodySet].GetSprites(dieFrame_).Length;
				dieDrawFrame_ = apdat_.GetCharaMotionFrame(motIndex, dieFrame_);
				if (max < dieDrawFrame_) {
					dieDrawFrame_ = max+1;
					QuestForm.isOkButton_ = true;
				} else {
					dieFrame_++;
				}
			}

			// MP回復
			if (form.isMpRecovery_) {
				// The form's recovery request is used once here, because the flag is cleared
				// below.
				apdat_.PlaySe(AppData.RESSOUND_SE_RECOVERY);
				mpRecoveryFrame_ = 0;
				mpRecoveryDrawFrame_ = 0;
				isDrawMpRecovery_ = true;
				mp_ += form.mpRecovery_;
				if (maxMp_ < mp_) {
					mp_ = maxMp_;
				}
				form.isMpRecovery_ = false;
			}

			// mp回復エフェクト
			if (isDrawMpRecovery_) {
				mpRecoveryFrame_++;
				// Moves one sprite every 4 calls and stops on the last one. With 6 frames it ends
				// at frame 5, after 20 calls.
				mpRecoveryDrawFrame_ = (mpRecoveryFrame_ / 4) % apdat_.resQuest_.seb[Def.SEB_Q_HEAL].GetMaxFrame();
				if (apdat_.resQuest_.seb[Def.SEB_Q_HEAL].GetMaxFrame() - 1 <= mpRecoveryDrawFrame_) {
					isDrawMpRecovery_ = false;
				}
			}

			// バンプエフェクト
			if (isBumpEff_) {
				bumpFrame_++;
				// Same scheme as the heal effect, but one sprite every 2 calls.
				bumpDrawFrame_ = (bumpFrame_ / 2) % apdat_.resQuest_.seb[Def.SEB_Q_BUMP].GetMaxFrame();
				if (apdat_.resQuest_.seb[Def.SEB_Q_BUMP].GetMaxFrame() - 1 <= bumpDrawFrame_) {
					isBumpEff_ = false;
				}
			}

			//はてなエフェクト
			if (isEnemyMistake_) {
				witchMistakeFrame_++;
				if (10 <= witchMistakeFrame_) {
					witchMistakeFrame_ = 0;
					isEnemyMistake_= false;
				}
			}

			// 魔法ダイス
			for (int i = 0; i < 3; i++) {
				if (isAttackWait_[i]) {
					waitMagicFrame_[i]++;
					// The delay length depends on the die's magicSize_. When it runs out, the die
					// can fire again.
					if (apdat_.GetattackWait(magicSize_[i]) <= waitMagicFrame_[i]) {
						waitMagicFrame_[i] = 0;
						isAttackWait_[i] = false;
					}
				}
			}

			//攻撃エフェクト
			if (isAttackDrawEffect_) {
				attackEffectFrame_++;
				// Uses the same 2-call pacing as the bump effect.
				attackDrawEffectFrame_ = (attackEffectFrame_ / 2) % apdat_.resQuest_.seb[20].GetMaxFrame();
				if (apdat_.resQuest_.seb[20].GetMaxFrame() - 1 <= attackDrawEffectFrame_) {
					isAttackDrawEffect_ = false;
				}
			}

			return true;
		}

		// 魔女キャラ攻撃
		public void Attack(int index)
		{
			// A shot is refused while the previous attack effect is still playing, when MP is too
			// low, or when the die is waiting or disabled.
			if (isAttackDrawEffect_)			return;

			if (!GetConsumptionMp(index))		return;
			if (isAttackWait_[index] || isAttackInvalid_[index]) return;

			isAttackWait_[index] = true;


			// 攻撃エフェクト表示
			isAttackDrawEffect_ = true;
			attackEffectFrame_ = 0;
			attackDrawEffectFrame_ = 0;
			// The cost is the same value GetConsumptionMp just checked against mp_.
			mp_ = mp_ - GetAttackMp(index);
			if (mp_ < 0) {
				mp_ = 0;
			}

			// 魔法弾追加
			apdat_.magics_.AddElement(new Magics(GetMagicX(), GetMagicY(), index, (magicLongPress_[index] + magic_[index]), IsMagicPressFull(index), magicLongPress_[index]));
			// The sound ID is offset by the die index, one per die.
			apdat_.PlaySe(AppData.RESSOUND_SE_MAGIC_FIRE + index);
			isLongplessSe_ = false;
		}

		public void Charge(int index)
		{
			// ダイスディレイ中　加算しない
			if (isAttackWait_[index])		return;

			magicFrame_[index]++;

			// MAGICPRESS_TIME毎に加算
			if (MAGICPRESS_TIME <= magicFrame_[index]) {
				// 上限以下か
				if (magicLongPress_[index] < MAGICPRESS_LIMIT) {
					isLongplessSe_ = true;
					magicLongPress_[index]++;
					magicFrame_[index] = 0;
				}
			}
		}

		public bool IsMagicPressFull(int index)
		{
			// True once the press reaches MAGICPRESS_LIMIT, which is 20.
			return MAGICPRESS_LIMIT <= magicLongPress_[index];
		}

		//敵の攻撃
		private int GetEnemyAttack()
		{
			Enemy	enemy= null;
			for (int i = 0; i < apdat_.exploreObjects_.Size(); i++) {
				ObjectBase	obj = apdat_.exploreObjects_.ElementAt(i);
				if (obj is Enemy) {
					enemy = (Enemy)obj;
					break;
				}
			}
			if (enemy== null)			return 0;
			if (enemy.isDie_)			return 0;

			// Enemy attack minus a fifth of defence, capped at half of maxHp_. atk 30 and def 50
			// give 20. With maxHp_ 30, that drops to 15.
			int ret	= enemy.atk_ - def_ / 5;
            if (maxHp_/2 < ret) {
                ret = maxHp_/2;
            }
			// When the damage is 0 or less, a roll below enemy.mistake_ means a miss. Otherwise 1
			// + Util.Random(2) damage is dealt.
			if (ret <= 0) {
				int rnd =Util.Random(101);
				if(rnd< enemy.mistake_){
					ret = 0;
				}else{
					ret = 1 + Util.Random(2);
				}
			}
			return ret;
		}

		//選択したサイコロがMPを消費するかどうか
		public bool GetConsumptionMp(int selAttribute)
		{
			bool ret = true;
			if (mp_ < GetAttackMp(selAttribute)) {
				ret = false;
			}
			return ret;
		}

		private int GetAttackMp(int selAttribute)
		{
			int ret = 0;
			// Half the die level plus a tenth of the model's ATK status. Level 7 and ATK 25 give 3
			// + 2 = 5.
			ret = magic_[selAttribute] / 2 + GetModel().GetStatus(Def.STATUS_ATK) / 10;
			return ret;
		}

		public override void Draw(Graphics g, int ofsX, int ofsY, QuestForm form) {

			int state = state_;
			int set = AppData.BODYSET_WALK;
			int motIndex = 0;
			int charId = charID_;
			int subSet = 0;
			int subIndex = 0;
			int sx = x_;
			int sy = y_;
			int sw = w_;
			int sh = h_;
			int scale = scale_;
			// 状態に合わせて素材を変える
			if (state == Def.OBJECT_STATE_ATTACK) {			// バンプ
				set = AppData.BODYSET_BUMP;
				motIndex = Def.MOTIONINDEX_BUMP;
			}
			if (state == Def.OBJECT_STATE_TO_DIE) {			// 死亡
				set = AppData.BODYSET_DIE;
				motIndex = Def.MOTIONINDEX_DIE;
			}
			// 通常描画
			if (state == Def.OBJECT_STATE_TO_DIE) {
				apdat_.DrawScaledHuman(g, sx, sy, set, dieDrawFrame_, charId, scale);
			}else{
				apdat_.DrawScaledHuman(g, sx, sy, set, apdat_.GetCharaMotionFrame(motIndex, form.loopCounter_), charId, scale);
			}

			if (isBumpEff_) {
				apdat_.DrawSebScale(g, sx + sw / 2, sy - (sh / 2), apdat_.resQuest_.seb[Def.SEB_Q_BUMP], bumpDrawFrame_, 100);
			}

			if (isEnemyMistake_) {
				apdat_.resQuest_.DrawSeb(g, sx, sy-(sh/2)-Graph.Easing(0, 10, 5, witchMistakeFrame_, 80), Def.SEB_EXP_EFFECT_MISTAKE);
			}
			// Shows the MP warning when the selected die costs more than mp_ during a battle.
			if (!GetConsumptionMp(form.selAttack_) && form.GetExploreMode() == Def.EXPLOERE_MODE_EVENT) {//mp不足かつ戦闘
				apdat_.resQuest_.DrawSeb(g, sx, sy - sh + 10 - (speed_ / 4 % 2), Def.SEB_Q_MP_FULL);
			}

			if (isDrawMpRecovery_) {
				apdat_.DrawSebScale(g, sx, sy, apdat_.resQuest_.seb[Def.SEB_Q_HEAL], mpRecoveryDrawFrame_, scale);
			}

			// レベルアップ表示
			if(form.isDrawLevelUp_){
				// Clips a 60×80 area above the head so the rising level-up lines fade out at its
				// top. PopClip restores the clip.
				g.ClipRect(sx-30, sy-sh-80, 60, 80, true);
				apdat_.resQuest_.DrawSeb(g ,sx, sy - sh - Graph.Easing(0, 70, 60, form.levelUpFrame_, 80), Def.SEB_Q_LEVELUP, 5);
				TextLayout.Draw(g, "HP　　+" + form.upHp_,  sx-20, sy-sh + 10 - Graph.Easing(0, 70, 60, form.levelUpFrame_, 80), 50, 8, AppData.COLOR_WHITE, 4, 1);
				TextLayout.Draw(g, "MP　　+" + form.upMp_,  sx-20, sy-sh + 20 - Graph.Easing(0, 70, 60, form.levelUpFrame_, 80), 50, 8, AppData.COLOR_WHITE, 4, 1);
				TextLayout.Draw(g, "防御  +" + form.upDef_, sx-20, sy-sh + 30 - Graph.Easing(0, 70, 60, form.levelUpFrame_, 80), 50, 8, AppData.COLOR_WHITE, 4, 1);
				TextLayout.Draw(g, "魔力  +" + form.upAtk_, sx-20, sy-sh + 40 - Graph.Easing(0, 70, 60, form.levelUpFrame_, 80), 50, 8, AppData.COLOR_WHITE, 4, 1);
				TextLayout.Draw(g, "回復  +" + form.upRec_, sx-20, sy-sh + 50 - Graph.Easing(0, 70, 60, form.levelUpFrame_, 80), 50, 8, AppData.COLOR_WHITE, 4, 1);
				g.PopClip();
			}

			// ダイス攻撃エフェクト
			if (isAttackDrawEffect_) {
				apdat_.resQuest_.DrawSeb(g, sx + sw / 4, sy - (sh / 2), Def.SEB_Q_MAGICPRESS, attackDrawEffectFrame_);
			}

			// Debug overlay for the hit box, drawn only when the save switch is on.
			if (Config.DEBUG && apdat_.save_.ints[Def.ARRAY_INTS_SAVED_PLAY_START_COUNTTER] == Def.SWITCH_ON) {
				g.SetColor(AppData.COLOR_AQUA);
				g.DrawRect(GetHitX() - (sw / 2), sy - sh, sw / 2, sh);
			}
		}
	}
}
