/*
 * Models one quest enemy. Init sizes and places it from the quest entry and its character data.
 * Update runs a per-frame state machine: wait, march left until it meets the witch, alternate
 * between attacking and returning, then retreat once attacks run out or die when hit points are
 * gone. Update returns false once the enemy leaves the right edge or finishes dying. Draw chooses
 * a motion from the state and adds the hit overlay and the health gauge.
 */
namespace game{
using java.lang;
using java.io;
using kairo.unity.ui;
using kairo.unity.math;
using kairo.common.cfg;
using data;
using form;
using main;

//=====================================================
//
// Enemyクラス.
//
//=====================================================
public class Enemy : ObjectBase{
	public const int		ENEMY_SCALE					= 80;
	public int				type_			;
	public int				attackNum_      ;
	public int				triggerPosition_;
	public int				ofsX_			;
	public int				attribute_;
	public int				exp_;
	public int				money_;
	public int				enemyAttackFrame_;
	public bool				isBattle_;
	public bool				isBump_;
	public bool				isDamage_;
	public bool				isDie_;
	public double			bonusExp_;


	//==================================
	//
	// コンストラクタ.
	//
	//==================================
	public Enemy(QuestData evt){
		// ObjectBase's constructor runs first, so apdat_ and view_ are already set when Init uses
		// them.
		Init(evt);
	}


	//==================================
	//
	// 初期化処理.
	//
	//==================================
	public void Init(QuestData evt){
		// evt.enemy_ indexes the character table and becomes charID_.
		Character chara = apdat_.characters_[ evt.enemy_ ];
		baseType_		= Def.B_TYPE_ENEMY;
		charID_			= evt.enemy_;
		entryNum_       = evt.id_;
		// [セブ]
		seb_            = chara.GetEnemySeb();
		// Scale depends on the sprite set: 150 for seb 4, 60 for seb 5 except enemy 79 at 130, and
		// 80 otherwise.
		if(seb_ == 4){
			scale_			= 150;
		} else if(seb_ == 5){
			scale_			= 60;
			if(evt.enemy_ == 79){
				scale_			= 130;
			}
		} else{
			scale_			= Enemy.ENEMY_SCALE;
		}
		// 座標等の設定.
		short[] rect			= apdat_.resEnemy_.seb[seb_].GetBoundingRect(0);
		int enemyW				= 0;
		int enemyH				= 0;
		int enemyX				= 0;
		// Seb 4 and enemy 79 scale exactly. The others divide both factors by 10 first and lose
		// the remainders. For example, a width of 57 at scale 80 gives 5*8 = 40 instead of 45.
		if(seb_ == 4 || evt.enemy_ == 79){
			enemyW					= rect[2] * scale_ / 100;
			enemyH					= rect[3] * scale_ / 100;
			enemyX					= rect[0] * scale_ / 100;
			ofsX_					= chara.GetEnemyOffsetX() * scale_ / 100;
		} else{
			enemyW					= rect[2]/10 * (scale_/10);
			enemyH					= rect[3]/10 * (scale_/10);
			enemyX					= rect[0]/10 * (scale_/10);
			ofsX_					= chara.GetEnemyOffsetX()/10 * (scale_/10);
		}
		// Adding and then subtracting enemyX leaves ofsX equal to enemyW.
		int ofsX				= enemyW + enemyX;
		ofsX                   -= enemyX;
		x_						= evt.GetPosition() + ofsX - ofsX_;
		// Every enemy stands 86 pixels above the bottom edge.
		y_						= view_.GetGameHeight() - 86;
		w_						= enemyW - ofsX_;
		h_						= enemyH;
		speed_					= -3;
		state_					= 0;
		triggerPosition_        = evt.GetTriggerPosition();
		mistake_                = 20;// 余裕値20.
		// ステータス.
		attackNum_              = evt.enemyStatus_[ QuestData.ENEMYSTATUS_ATTACK_NUM ];
		atk_                    = evt.enemyStatus_[ QuestData.ENEMYSTATUS_ATTACK ];
		hp_                     = evt.enemyStatus_[ QuestData.ENEMYSTATUS_HP ];
		// The enemy starts at full health.
		maxHp_                  = evt.enemyStatus_[ QuestData.ENEMYSTATUS_HP ];
		def_                    = evt.enemyStatus_[ QuestData.ENEMYSTATUS_DEFENSE ];
		attribute_				= chara.attribute_;
		type_                   = evt.type_;
		exp_                    = evt.exp_;
	    money_                  = evt.money_;	
		// Multiplies both the experience and the money awarded on death. The result is truncated
		// to int.
		bonusExp_				= 1.0;
	}


	//=========================
	//
	// ボス戦用：更新.
	//
	//	true  ・・・ 通常通り.
	//
	//=========================
	public override bool Update(QuestForm form){
		Witch witch = form.witch_;
		//==============================
		// 1体目を表示するイベント.
		if(!apdat_.CheckAlreadyEvent(104) && x_ + w_/2 < view_.GetGameWidth() && charID_ == 77){
			// Runs event 104 for enemy 77 once its center is on screen, while the event is not yet
			// marked done.
			apdat_.ExecEvent(104);
		}
		//==============================
		// [state_ == 0: 設置中]
		//==============================
		if(state_ == 0){
			// 1秒待つ.
			if(form.startFrame_ > 30){
				state_ = 1;
			}
		//==============================
		// [state_ == 1: 行進中]
		//==============================
		} else if(state_ == 1){
			// A bumped enemy slows to 1 pixel per frame.
			if(isBump_){
				speed_ = -1;
			} else{
				speed_ = -3;
			}
			// Moves only in explore mode 2 and outside battle.
			if(form.GetExploreMode() == 2 && !form.IsBattle()){
				x_ += speed_;
			}
			// Touching the witch in explore mode 2 starts an attack.
			if(KairoMath.CheckHitRect(witch.x_, witch.y_, witch.w_, witch.h_, x_ + ofsX_, y_, w_, h_) && apdat_.exploreMode_  == 2){
				if(!isBattle_){
				    isBattle_ = true;
				}
				state_ = 3;
			}
		//==============================
		// [state_ == 2: 警戒中]
		//==============================
		} else if(state_ == 2){
			// 未実装.
		//==============================
		// [state_ == 3: 攻撃中]
		//==============================
		} else if(state_ == 3){
			if(!isBattle_){
				isBattle_ = true;
			}
			// Each visit here shifts x_ by +10. Non-boss types (type_ != 2) also spend one attack,
			// and state 4 spends another after 15 frames. With attackNum_ 3 the count goes 2, 1,
			// 0, -1, -2, and the third visit retreats. isDie_ freezes the cycle.
			if(form.GetExploreMode() == 2 && !isDie_){
				x_ += 10;
				if(type_ != 2){
					attackNum_--;// 敵の攻撃回数を減らす.
				}
				if(attackNum_ < 0){
					state_ = 5;// [state_ == 5: 撤退中].
				} else{
				    state_ = 4;// [state_ == 4: 帰還中].
				}
			}
		//==============================
		// [state_ == 4: 帰還中]
		//==============================
		} else if(state_ == 4){
			enemyAttackFrame_ ++;
			if(!isBattle_){
				isBattle_ = true;
			}
			if(15 <= enemyAttackFrame_ && !isDie_){
				enemyAttackFrame_ = 0;
				x_ -= 10;
				attackNum_--;// 敵の攻撃回数を減らす.
				state_ = 3;
			}
		//==============================
		// [state_ == 5: 撤退中]
		//==============================
		} else if(state_ == 5){
			// Retreating leaves battle and runs event 105 once. It moves 15 pixels per frame, or
			// -1 while bumped, until it passes the right edge.
			if(isBattle_){
				isBattle_ = false;
			}
			if(!apdat_.CheckAlreadyEvent(105)){
				apdat_.ExecEvent(105);
			}
			if(isBump_){
				speed_ = -1;
			} else{
				speed_ = 15;
			}
			if(view_.GetGameWidth() < x_){
				return false;
			}
			x_ += speed_;
		//==============================
		// [state_ == 6: ダメージ中]
		//==============================
		} else if(state_ == 6){
			// 未実装.
		//==============================
		// [state_ == 7: 死亡]
		//==============================
		} else if(state_ == 7){
			// Awards the scaled experience, marks a boss as defeated and removes the enemy. A boss
			// fight also stops its boss sound flag here.
			int exp = (int)(exp_ * bonusExp_);
			if(form.isBossBattle_){
				form.isBossDefeat_ = true;
				form.isSe_boss_	= false;
			}
			if(isBattle_){
				isBattle_ = false;
			}
			form.AddExp(exp);
			form.AddSubjugation();
			isDie_ = false;
			return false;
		}
		// 打撃処理
		if(isBump_){
			// Damage applies only while hit points remain, and never in explore mode 6.
			if(0 < hp_ && form.GetExploreMode() != 6){// 勝利状態は攻撃を受けないように
				if(isDamage_){// ダメージ
					// One magicDamage_ is taken per isDamage_ set. The flag is cleared afterwards
					// so the hit is not applied again.
					hp_ -= form.magicDamage_;
					if(hp_ <= 0){
						isDie_ = true;
						int money = (int)(money_ * bonusExp_);
						// Scaled money of 1000 or more drops the larger gift. For example, 800
						// money with a bonus of 1.5 gives 1200, which is size 2.
						int size = 1;
						if(1000 <= money){
							size = 2;
						}
						apdat_.enemyGift_.Add(new int[]{x_, (int)form.magicsObj_.posY_ - 12, money, 0, 0, 22, -1, 0, size});
					}
					isDamage_ = false;
				}
			}
			// When the form signals the end of an attack, dead enemies move to state 7 and
			// survivors stop being bumped.
			if(form.isAttackDelete_){// 撤退 or 死亡
				if(hp_ <= 0){// 死亡
					state_ = 7;
				} else{// 撤退
			    	isBump_ = false;
				}
			}
		}
		// A type 2 enemy entering the screen sets the boss flags once. isBossAppearance_ blocks
		// any repeat.
		if(x_ < view_.GetGameWidth() && !form.isBossAppearance_ && type_ == 2){
			form.isSe_boss_ = true;// 登場SE再生
			form.isBossAppearance_ = true;// 登場現在進行形
			form.isBossBattle_ = true;// 戦闘中
			form.isDrawBossBattle_ = true;// 攻撃アイコン描画
			form.isGift_ = true;// 報酬描画
		}
		return true;
	}


	//=========================
	//
	// ボス戦用：表示.
	//
	//=========================
	public override void Draw(Graphics g, int ofsX, int ofsY, form.QuestForm form){
		// The default motion is walking, using the knight variant for seb 4.
		int enemyMotion = seb_ == 4? AppData.ENEMYSET_KNIGHT_WALK: AppData.ENEMYSET_WALK;
		int motionIndex = seb_ == 4? 8: 0;
		if(state_ == 1){// 行進.
		} else if(state_ == 3){// 攻撃.
		    if(form.GetExploreMode() != 6){// 勝利状態でなかったら
			    enemyMotion = AppData.ENEMYSET_ATTACK;
			    motionIndex = 4;
			}
		} else if(state_ == 2){// 警戒中.
		} else if(state_ == 5){// 撤退中.
			enemyMotion = seb_ == 4? AppData.ENEMYSET_KNIGHT_WALK: AppData.ENEMYSET_FLEE;
			motionIndex = seb_ == 4? 9: 7;
		} else if(state_ == 6){// 被弾.
		} else if(state_ == 7){// 死亡.
		}
		// Being bumped overrides the state's motion with the hit motion.
		if(isBump_){
			enemyMotion = AppData.ENEMYSET_HIT;
			motionIndex = 2;
		}
		int gaugeW = 60;
		apdat_.DrawScaledHuman(g, x_, y_, enemyMotion, apdat_.GetEnemyMotionFrame(motionIndex, form.loopCounter_), charID_, scale_);
		// ゲージを表示させる
		if(form.areaData_.stageDetail_[ apdat_.exploreStage_ ][ AreaData.DETAIL_CLEAR_COUNT ] != 0){
			apdat_.DrawGauge(g, x_ - gaugeW/2, y_ - h_ - 10, gaugeW, hp_, maxHp_, attribute_);
		}
		// A second pass under render mode (1, 128, 255) overlays the hit motion, then the mode is
		// reset.
		if(isBump_){
			g.SetRenderMode(1, 128, 255);
			apdat_.DrawScaledHuman(g, x_, y_, enemyMotion, apdat_.GetEnemyMotionFrame(motionIndex, form.loopCounter_), charID_, scale_);
			g.SetRenderMode(0, 255, 0);
		}
		/* フルステータス表示 */
		if(Config.DEBUG && apdat_.save_.ints[15] == 1){
			g.SetColor(AppData.COLOR_AQUA);
			g.DrawString("属性 : " + Character.ENEMY_ATTRIBUTE_NAME[attribute_], x_ - w_/(seb_ == 1? 4: 2), y_ - h_ - 60);
			g.DrawString("HP   : " + hp_, x_ - w_/(seb_ == 1? 4: 2), y_ - h_ - 45);
			g.DrawString("ATK  : " + atk_, x_ - w_/(seb_ == 1? 4: 2), y_ - h_ - 30);
			g.DrawString("DEF  : " + def_, x_ - w_/(seb_ == 1? 4: 2), y_ - h_ - 15);
		}
	}
} // class Enemy
}
