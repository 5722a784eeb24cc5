/*
 * Runs one quest stage of a side-scrolling battle. Init loads the sprite sets, starts the
 * exploration held in apdat_ and resets the per-run counters; after that Update and Draw are
 * called each frame until the form is replaced. Update calls _update once, or three times with the
 * debug fast key, and then advances a screen fade. _update moves the witch, enemies, magic shots,
 * damage popups and reward pickups, which all live in vectors on apdat_ that Draw renders in the
 * same reverse list order. The phase is held in apdat_.exploreMode_ (1 intro, 2 exploring, 5
 * treasure chest, 6 game over, 7 clear), and ChangeState mirrors it into state_ with matching soft
 * labels. Touches arrive through SetTouchValue, which selects, charges and fires the three magic
 * slots; GetMagicAttack turns each hit into damage, bonus EXP and a running score, and a key pulse
 * of 2097152 ends the run by writing records and switching forms.
 */
namespace form
{

    using System;
    using data;
    using game;
    using java.util;
    using kairo.common.cfg;
    using kairo.unity.ad;
    using kairo.unity.form;
    using kairo.unity.graph;
    using kairo.unity.graphics;
    using kairo.unity.io;
    using kairo.unity.math;
    using kairo.unity.surface;
    using kairo.unity.ui;
    using kairo.unity.util;
    using main;



    /// <summary>
    /// Derives from MyFormBase, whose apdat_, view_, canvas_, formMan_ and loopCounter_ members
    /// carry the shared game data; the fields below hold this run's timers, flags and popup lists,
    /// and Init resets most of them so a reused instance starts clean.
    /// </summary>
    public class QuestForm : MyFormBase
    {
        // --------------------------
        // クラス変数
        // --------------------------
        // ゲームのシーンの状態
        private const int STATE_GAME_START = 0;
        /// <summary>
        /// Scene states stored in state_ by ChangeState; each value also indexes a row of
        /// softLabels_, which has eight rows, so only 0 to 7 are valid.
        /// </summary>
        private const int STATE_GAME_QUEST = 1;
        private const int STATE_GAME_SUBJUGATION = 2;
        private const int STATE_GAME_GIFT = 3;
        private const int STATE_GAME_CLEAR = 4;
        private const int STATE_GAME_OVER = 5;
        private const int STATE_GAME_RESULT = 6;
        private const int STATE_GAME_DOMINATION = 7;
        // デバック用エネミーステータスの番号
        public const int DEBUG_ENEMY_HP = 0;
        /// <summary>
        /// Column indices into each row of debugRecordEnemyStatus_ and into debugEnemyStatus_;
        /// DEBUG_ENEMY_END is the row length used when both are allocated in Init.
        /// </summary>
        public const int DEBUG_ENEMY_MAXHP = 1;
        public const int DEBUG_ENEMY_ATK = 2;
        public const int DEBUG_ENEMY_DEF = 3;
        public const int DEBUG_ENEMY_END = 4;

        /// <summary>
        /// Heights in game pixels of the top status bar and the bottom button bar; Draw and
        /// DrawMagicButton subtract them from the screen height to place the ground line and to
        /// size the recovery touch area between the two bars.
        /// </summary>
        public const int TOPBAR_H = 53;
        public const int UNDERBAR_H = 67;
        // ソフトキーのラベル選択
        public const int STR_START = 0;
        public const int STR_GAME_OVER = 1;
        public const int STR_CLEAR = 2;
        public const int STR_EXTRA = 3;
        public const int STR_BOSSBATTLE = 4;
        public const int STR_LEVELUP = 5;
        public const int STR_STOP = 6;
        /// <summary>
        /// _update adds 50 to hpRegeneFrame_ and mpRegeneFrame_ each exploring call and tests for
        /// equality with these limits, so HP regenerates once every 80 calls (4000 / 50) and MP
        /// once every 160 calls; a limit that is not a multiple of 50 would never be matched.
        /// </summary>
        public const int HP_REGENE_TIME = 4000;
        public const int MP_REGENE_TIME = 8000;
        // 相性
        private const int ATTRIBUTE_WEAK = 0;
        /// <summary>
        /// Results of GetAttributeDamage. GetMagicAttack picks its bonus range and bonus EXP from
        /// them, and _update picks the strong damage number sprite set when the result is
        /// ATTRIBUTE_STRONG.
        /// </summary>
        private const int ATTRIBUTE_SAME = 1;
        private const int ATTRIBUTE_STRONG = 2;

        // --------------------------
        // ゲーム変数
        // --------------------------
        // ソフトラベル
        private static int[][] softLabels_ = new int[][] { new int[2], new int[2], new int[2], new int[2], new int[2], new int[2], new int[2], new int[2] };
        // デバック記録用変数
        public static string logCompatibility_ = string.Empty;
        /// <summary>
        /// Debug log values written by GetMagicAttack on each hit and printed by Draw's debug
        /// overlay. logTotalDamage_ also accumulates the damage of the whole run, is stored through
        /// SetStageTotalDamage when the run ends and is shown by DrawScoreBar. All are static and
        /// reset in Init.
        /// </summary>
        public static double logBonus_ = 0.0;
        public static double logCoefficient_ = 0.0;
        public static int logNum_ = 0;
        public static double logRan_ = 0.0;
        public static int logTotalDamage_ = 0;

        // クエストのメニューの状態
        public static int MENU_SCORE = 0;
        /// <summary>
        /// Values of selectMenu_, set from VALUE_SELECTMENU touches; they match indices into
        /// MENUNAME, and the pause footer in Draw only creates a touch area for MENU_CONFIG, which
        /// _update answers by pushing SubForm(5).
        /// </summary>
        public static int MENU_MENU = 1;
        public static int MENU_EQUIPMENT = 2;
        public static int MENU_CONFIG = 3;

        // --------------------------
        // ワークス変数
        // --------------------------
        // エラー場所保存用変数
        private int errFunc_;
        /// <summary>
        /// errFunc_ and errLine_ are only reported through ToString; _update sets them to 1 and 0
        /// on entry, and Update sets errFunc_ to -1 before pushing the debug form.
        /// </summary>
        private int errLine_;
        // ゲームのシーンの状態
        public int state_;
        // タッチパネル
        public surface.GameView touchPanel_;
        // エリアデータ
        public AreaData areaData_;
        // キャラクタデータ
        public Character chara_;
        // カメラの位置
        public int camX_;
        // カメラ補正用変数
        public int counter_;
        /// <summary>
        /// Fade state shared by Update and Draw: fadeFrame_ counts up to 21, fadeType_ is -1 when
        /// idle, 0 or 2 for a fade in from black, and 1 for a fade out that ends with
        /// ChangeState(fadeState_) and a switch to type 2. Init sets type 0, so every run opens
        /// with a fade in.
        /// </summary>
        public int fadeFrame_;
        public int fadeType_;
        public int fadeState_;
        public int select_;
        public int selAttack_;
        public int selectMenu_;
        /// <summary>
        /// mpRecovery_ takes the payload of a VALUE_MP_RECOVERY touch and isMpRecovery_ is raised
        /// with it; within this form only Init lowers the flag again.
        /// </summary>
        public int mpRecovery_;
        // クエストの情報
        public int[] questDetail_;
        // ゲーム内の魔法の情報
        public Magics magicsObj_;
        // ダメージの情報
        public int magicDamage_;
        /// <summary>
        /// witch_ is element 0 of apdat_.exploreObjects_ right after StartExplore; the object loops
        /// in _update and Draw call witch_ directly when they meet the hero entry instead of
        /// casting the list element.
        /// </summary>
        public Witch witch_;
        // デバック用変数
        public static int[][] debugRecordEnemyStatus_;
        /// <summary>
        /// Debug enemy tuning: debugRecordEnemyStatus_ holds one row of base HP, max HP, ATK and
        /// DEF per enemy, filled by SetDefaultStatus, while debugEnemyStatus_ holds offsets added
        /// to every enemy by SetStatusDebug. The offsets array is only allocated when null, so it
        /// keeps its values across runs.
        /// </summary>
        public static int[] debugEnemyStatus_;
        // エネミーの番号カウント用変数
        public int enemyCount_;
        // レベルアップの上昇値
        public int upHp_;
        /// <summary>
        /// Stat gains from the latest level up, set by AddExp and kept until the next level up;
        /// Init zeroes them.
        /// </summary>
        public int upMp_;
        public int upDef_;
        public int upAtk_;
        public int upRec_;
        // レベルアップの描画時間
        public int levelUpFrame_;
        /// <summary>
        /// levelUpFrame_ counts frames while isDrawLevelUp_ is set; _update clears both once the
        /// count passes 80.
        /// </summary>
        public int levelUpDrawFrame_;
        // ゲームの獲得した金銭
        public int addMoney_;
        /// <summary>
        /// Money and EXP gained during this run. addMoney_ is only added to the saved total when
        /// the run ends without a game over; addExp_ is a running display total, since AddExp
        /// applies the EXP to chara_ immediately.
        /// </summary>
        public int addExp_;
        // フレーム数
        public int frame_;
        // ステージ開始時の描画時間
        public int startFrame_;
        // ボス撃破時の描画時間
        public int bossFrame_;
        // HP回復のフレーム数
        public int hpRegeneFrame_;
        /// <summary>
        /// Timed regeneration counters, advanced only in mode 2 while not paused, so they hold
        /// their value through pauses and other phases.
        /// </summary>
        public int mpRegeneFrame_;
        // 花火演出の描画時間
        public int fireworksFrame_;
        // 必殺技のゲージマックス演出
        public int[] magicFullFrame_;
        // 魔法属性の切替
        public bool isAttackDelete_;
        // HP回復管理用変数
        public bool isHpRegene_;
        /// <summary>
        /// isHpRegene_ and isMpRegene_ are one-call triggers: _update sets one when its counter
        /// matches the limit and clears it right after calling the witch's regeneration method.
        /// </summary>
        public bool isMpRegene_;
        // ストッパー用変数
        public bool isMpRecovery_;
        // レベルアップの描画の表示
        public bool isDrawLevelUp_;
        // ボス戦描画の表示
        public bool isBossBattle_;
        /// <summary>
        /// isDrawBossBattle_ shows the boss banner in mode 2 until bossFrame_ passes 30 in _update,
        /// which then clears the flag and the counter.
        /// </summary>
        public bool isDrawBossBattle_;
        // ボスの出現
        public bool isBossAppearance_;
        // ボス撃破フラグ
        public bool isBossDefeat_;
        // プレゼントフラグ
        public bool isGift_;
        /// <summary>
        /// isGiftOpen_ makes the chest open only once: the first key pulse in mode 5 opens it, and
        /// DrawMagicButton stops offering the chest button after that.
        /// </summary>
        public bool isGiftOpen_;
        // クリアフラグ
        public bool isClear_;
        // ポーズフラグ
        private bool isPause_;
        /// <summary>
        /// Set by GetMagicAttack for a strong-attribute hit and read straight afterwards by _update
        /// to add the enemy's bonus EXP digits to the damage popup; each GetMagicAttack call resets
        /// it first.
        /// </summary>
        private bool isBonusExp_;
        // ボタン類
        public static bool isOkButton_;
        // ボスBGM用フラグ
        public bool isSe_boss_;
        // 初撃処理用フラグ
        public bool isFirstAttack_;
        // 魔女のお金
        public Vector witchMoney_;
        // ボーナスのEXP
        public Vector weekBonusExp_;
        // 広告描画用変数
        private Offscreen offscreen_;
        /// <summary>
        /// Text drawn by DrawAdLoad; isAdWaitStr_ is raised by the end key after a game over, which
        /// makes Draw show the loading box and a later _update show the ad and leave for the select
        /// form.
        /// </summary>
        private string adStr_ = MyFormBase.LT("広告読み込み中...");
        private bool isAdWaitStr_;
        // 背景
        private int[][] backClips_;
        // 戦闘順
        private int[] frontClips_ = new int[4];
        // ゲームのメニュー
        private string[] MENUNAME = new string[] { "スコア", "ﾒﾆｭｰ", "装備", "設定" };
        // 広告
        private InterstitialAd interstitial_;

        // [FORMID]
        internal QuestForm() : base(main.AppData.FORMID_QUEST) { }

        // [toString]
        public override string ToString()
        {
            // Formats the state and error markers, for example "QuestForm:2,1,0".
            return "QuestForm:" + state_ + "," + errFunc_ + "," + errLine_;
        }

        // [Init]
        public override bool Init()
        {
            // Calls the base initialisation first, then rebuilds the run in a fixed order:
            // resources, shared vectors, StartExplore, form variables, debug tables, counters and
            // finally the starting state.
            base.Init();

            // resBg_ is recreated on every Init and released in Finish; it holds the scrolling
            // background sprites that Draw selects by exploreArea_.
            apdat_.resBg_ = new ResourceManager("img4.inf", null, null, null, null, null, null);
            apdat_.resBg_.Load(RecordStore.ReadRecord(1, 0), 3);
            // resQuest_ and resSelect_ are only loaded when null. Finish disposes and nulls
            // resQuest_, so it is reloaded for every run, while resSelect_ is not released here
            // and stays loaded after the first run.
            if (apdat_.resQuest_ == null)
            {
                apdat_.resQuest_ = new ResourceManager().SetRecordNameBits(0);
                apdat_.resQuest_.Load(RecordStore.ReadRecord(1, 7), 3);
            }
            if (apdat_.resSelect_ == null)
            {
                apdat_.resSelect_ = new ResourceManager().SetRecordNameBits(0);
                apdat_.resSelect_.Load(RecordStore.ReadRecord(1, 11), 3);
            }
            // New vectors replace any left from an earlier run, so popups and pickups from a
            // previous stage can't reach this one.
            apdat_.magics_ = new Vector();
            apdat_.damage_ = new Vector();
            apdat_.enemyGift_ = new Vector();
            apdat_.treasureaGift_ = new Vector();
            witchMoney_ = new Vector();
            weekBonusExp_ = new Vector();

            // StartExplore builds apdat_.exploreObjects_ from the area and stage stored in save
            // slots 8 and 9; the cast assumes the hero is the first element.
            apdat_.StartExplore(apdat_.save_.ints[8], apdat_.save_.ints[9]);
            witch_ = (Witch)apdat_.exploreObjects_.ElementAt(0);

            // --------------------------
            // フォーム変数初期化
            // --------------------------

            fadeFrame_ = 0;
            fadeType_ = 0;
            fadeState_ = 0;

            // タッチパネル
            touchPanel_ = surface.GameView.GetInstance();

            // areaData_ is the area being explored and chara_ is the character entry at index 7,
            // whose status and EXP arrays AddExp and SetStatusDebug update.
            areaData_ = apdat_.areaData_[apdat_.exploreArea_];
            chara_ = apdat_.characters_[7];

            loopCounter_ = 0;
            camX_ = 0;
            counter_ = 0;
            // One slot per AreaData detail column.
            questDetail_ = new int[AreaData.DETAIL_END];
            magicsObj_ = null;
            magicDamage_ = 0;

            // エネミーの番号
            enemyCount_ = 0;

            // レベルアップ上昇値
            upHp_ = 0;
            upMp_ = 0;
            upDef_ = 0;
            upAtk_ = 0;
            upRec_ = 0;
            // レベルアップの描画
            levelUpFrame_ = 0;
            levelUpDrawFrame_ = 0;
            // ゲームの獲得した金銭
            addMoney_ = 0;
            addExp_ = 0;
            // フレーム数
            frame_ = 0;
            // 開始時の描画
            startFrame_ = 0;
            // ボス撃破時の描画
            bossFrame_ = 0;
            // HP回復のフレーム数
            hpRegeneFrame_ = 0;
            mpRegeneFrame_ = 0;
            // 花火演出の時間
            fireworksFrame_ = 0;
            // One counter per magic slot, the same three slots looped over by DrawMagicButton.
            magicFullFrame_ = new int[3];
            // 魔法属性の切替
            isAttackDelete_ = false;
            // HP回復管理
            isHpRegene_ = false;
            isMpRegene_ = false;
            isMpRecovery_ = false;
            // レベルアップの描画
            isDrawLevelUp_ = false;
            // ボス戦演出
            isBossBattle_ = false;
            isDrawBossBattle_ = false;
            // ボスの出現
            isBossAppearance_ = false;
            // ボス撃破フラグ
            isBossDefeat_ = false;
            // プレゼントフラグ
            isGift_ = false;
            isGiftOpen_ = false;
            // クリアフラグ
            isClear_ = false;
            // ポーズフラグ
            SetPause(false);
            isBonusExp_ = false;
            // ボタンフラグ
            isOkButton_ = false;
            // ボスBGM用フラグ
            isSe_boss_ = false;
            // 初撃処理用フラグ
            isFirstAttack_ = false;
            isAdWaitStr_ = false;
            // デバック用変数
            logCompatibility_ = string.Empty;
            logBonus_ = 0.0;
            logCoefficient_ = 0.0;
            logNum_ = 0;
            logRan_ = 0.0;
            logTotalDamage_ = 0;

            // --------------------------
            // デバック用変数初期化
            // --------------------------

            debugRecordEnemyStatus_ = new int[apdat_.exploreEnemy_][];
            // One zeroed row per enemy counted in apdat_.exploreEnemy_; SetDefaultStatus fills the
            // rows in the order it meets enemies.
            for (int i = 0; i < apdat_.exploreEnemy_; i++)
            {
                debugRecordEnemyStatus_[i] = new int[DEBUG_ENEMY_END];
                for (int j = 0; j < DEBUG_ENEMY_END; j++)
                {
                    debugRecordEnemyStatus_[i][j] = 0;
                }
            }
            // Allocated only once, so debug offsets set in an earlier run stay in effect.
            if (debugEnemyStatus_ == null)
            {
                debugEnemyStatus_ = new int[DEBUG_ENEMY_END];
            }

            // --------------------------
            // ベクタ変数初期化
            // --------------------------

            apdat_.magics_.RemoveAllElements();
            // After the clear, AddDetailCount counts the attempt before any result exists, and
            // SetDefaultStatus records each enemy's base stats; it must run after the debug table
            // above is built and before SetStatusDebug adds offsets to those bases.
            apdat_.damage_.RemoveAllElements();
            apdat_.enemyGift_.RemoveAllElements();
            apdat_.treasureaGift_.RemoveAllElements();
            witchMoney_.RemoveAllElements();
            weekBonusExp_.RemoveAllElements();

            // 探索数カウント
            AddDetailCount();
            // ステータス初期化
            SetDefaultStatus();
            // デバック用　ステータス設定
            if (Config.DEBUG)
            {
                // In debug builds the character's status and the enemy offsets are applied once
                // now and again on every exploring frame in _update.
                SetStatusDebug();
            }

            // Clears flag 256 (Update clears it too), enters STATE_GAME_START, applies the saved
            // screen orientation and sends the stored value of one touch type back through this
            // form's SetTouchValue override.
            apdat_.FlagOff(256);

            // --------------------------
            // ゲームの初期化
            // --------------------------
            // 戦闘開始
            ChangeState(STATE_GAME_START);

            // 画面の向きを設定
            app_.SetOrientation(apdat_.sysSave_.ints[AppData.SYSSAVEI_SCREEN_ORIENTATION]);

            // 攻撃制御変数を更新
            SetTouchValue(393216, GetTouchValue(393216, 0));
            return true;
        }

        /// <summary>
        /// Copies HP, max HP, ATK and DEF of every enemy into debugRecordEnemyStatus_, one row per
        /// enemy. It walks exploreObjects_ from the end, as SetStatusDebug does, so row n belongs
        /// to the same enemy in both methods. enemyCount_ is not reset here and relies on Init
        /// having zeroed it.
        /// </summary>
        public void SetDefaultStatus()
        {
            for (int i = apdat_.exploreObjects_.Size() - 1; i >= 0; i--)
            {
                ObjectBase obj = apdat_.exploreObjects_.ElementAt(i);
                if (obj.baseType_ == Def.B_TYPE_HERO)
                {
                    continue;
                }
                else if (obj.baseType_ == Def.B_TYPE_ENEMY)
                {
                    Enemy enemy = (Enemy)obj;
                    debugRecordEnemyStatus_[enemyCount_][DEBUG_ENEMY_HP] = enemy.hp_;
                    debugRecordEnemyStatus_[enemyCount_][DEBUG_ENEMY_MAXHP] = enemy.maxHp_;
                    debugRecordEnemyStatus_[enemyCount_][DEBUG_ENEMY_ATK] = enemy.atk_;
                    debugRecordEnemyStatus_[enemyCount_][DEBUG_ENEMY_DEF] = enemy.def_;
                    enemyCount_++;
                }
            }
        }

        /// <summary>
        /// Debug only: forces the hero's stats to chara_'s status and sets each enemy's max HP, ATK
        /// and DEF to its recorded base plus the shared offsets. Each stat is only written when it
        /// differs, so calling this every frame changes nothing once the values agree.
        /// </summary>
        public void SetStatusDebug()
        {
            enemyCount_ = 0;
            for (int i = apdat_.exploreObjects_.Size() - 1; i >= 0; i--)
            {
                ObjectBase obj = apdat_.exploreObjects_.ElementAt(i);
                if (obj.baseType_ == Def.B_TYPE_HERO)
                {
                    Witch witch = (Witch)obj;
                    // Each pair maps a magic slot to the chara_ status index that holds its power:
                    // slots 0, 1 and 2 read statuses 5, 6 and 7.
                    int[][] magicStatus = { new int[] { 0, 5 }, new int[] { 1, 6 }, new int[] { 2, 7 } };
                    for (int j = 0; j < magicStatus.Length; j++)
                    {
                        witch.magic_[magicStatus[j][0]] = chara_.GetStatus(magicStatus[j][1]);
                        witch.magicSize_[magicStatus[j][0]] = apdat_.GetattackSize(chara_.GetStatus(magicStatus[j][1]));
                    }
                    if (witch.atk_ != chara_.GetStatus(Def.STATUS_ATK))
                    {
                        witch.atk_ = chara_.GetStatus(Def.STATUS_ATK);
                    }
                    if (witch.def_ != chara_.GetStatus(Def.STATUS_DEF))
                    {
                        witch.def_ = chara_.GetStatus(Def.STATUS_DEF);
                    }
                    if (witch.recovery_ != chara_.GetStatus(Def.STATUS_RECOVERY))
                    {
                        witch.recovery_ = chara_.GetStatus(Def.STATUS_RECOVERY);
                    }
                    // A change of max HP or max MP also refills the current value to the new
                    // maximum.
                    if (witch.maxHp_ != chara_.GetStatus(Def.STATUS_MAXHP))
                    {
                        witch.hp_ = chara_.GetStatus(Def.STATUS_MAXHP);
                        witch.maxHp_ = chara_.GetStatus(Def.STATUS_MAXHP);
                    }
                    if (witch.maxMp_ != chara_.GetStatus(Def.STATUS_MAXMP))
                    {
                        witch.mp_ = chara_.GetStatus(Def.STATUS_MAXMP);
                        witch.maxMp_ = chara_.GetStatus(Def.STATUS_MAXMP);
                    }
                }
                else if (obj.baseType_ == Def.B_TYPE_ENEMY)
                {
                    Enemy enemy = (Enemy)obj;
                    // Example: base max HP 100 and offset 50 give max HP 150 and add 50 to current
                    // HP; on later calls 150 already matches, so HP is not raised again. If a
                    // negative offset drops HP to 0 or below it is set to 1, keeping the enemy
                    // alive.
                    if (enemy.maxHp_ != (debugRecordEnemyStatus_[enemyCount_][DEBUG_ENEMY_MAXHP] + debugEnemyStatus_[DEBUG_ENEMY_MAXHP]))
                    {
                        enemy.maxHp_ = (debugRecordEnemyStatus_[enemyCount_][DEBUG_ENEMY_MAXHP] + debugEnemyStatus_[DEBUG_ENEMY_MAXHP]);
                        enemy.hp_ += debugEnemyStatus_[DEBUG_ENEMY_MAXHP];
                        if (enemy.hp_ <= 0)
                        {
                            enemy.hp_ = 1;
                        }
                    }
                    // ATK and DEF are rebuilt from base plus offset in the same way and kept at a
                    // minimum of 1.
                    if (enemy.atk_ != (debugRecordEnemyStatus_[enemyCount_][DEBUG_ENEMY_ATK] + debugEnemyStatus_[DEBUG_ENEMY_ATK]))
                    {
                        enemy.atk_ = (debugRecordEnemyStatus_[enemyCount_][DEBUG_ENEMY_ATK] + debugEnemyStatus_[DEBUG_ENEMY_ATK]);
                        if (enemy.atk_ <= 0)
                        {
                            enemy.atk_ = 1;
                        }
                    }
                    if (enemy.def_ != (debugRecordEnemyStatus_[enemyCount_][DEBUG_ENEMY_DEF] + debugEnemyStatus_[DEBUG_ENEMY_DEF]))
                    {
                        enemy.def_ = (debugRecordEnemyStatus_[enemyCount_][DEBUG_ENEMY_DEF] + debugEnemyStatus_[DEBUG_ENEMY_DEF]);
                        if (enemy.def_ <= 0)
                        {
                            enemy.def_ = 1;
                        }
                    }
                    enemyCount_++;
                }
            }
        }

        // [Update]
        public override bool Update()
        {
            // Runs the base update, advances loopCounter_ (copied to frame_), handles the debug
            // keys, runs _update one or more times and then advances the fade. While a fade runs
            // it returns true; at the end of a fade in it returns false once.
            base.Update();

            if (apdat_.FlagCheck(256))
            {
                apdat_.FlagOff(256);
            }

            // The modulo keeps loopCounter_ within 0 to int.MaxValue - 1 instead of overflowing to
            // a negative value.
            loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
            // フレーム数
            frame_ = loopCounter_;

            if (dialog_ != null)
            {
                SubForm tmp = dialog_;
                dialog_ = null;
            }

            // Debug key: pushes DebugForm and returns its result, skipping this frame's game step.
            if (Config.DEBUG && canvas_.CheckKeyPulse(1))
            {
                errFunc_ = -1;
                return formMan_.Push(new DebugForm());
            }
            bool fastmode = false;
            int frameNum = 1;
            // Debug fast mode: holding this key runs _update three times per frame; the extra
            // passes only run while the form is active, and _update also refuses them when another
            // form is on top.
            if (Config.DEBUG && canvas_.CheckKeyState(16))
            {
                fastmode = true;
                frameNum = 3;
            }
            for (int i = 0; i < frameNum; i++)
            {
                if (i == 0 || Active())
                {
                    _update(i, fastmode);
                }
            }

            // --------------------------
            // 画面遷移
            // --------------------------
            // フェードイン処理
            if (fadeType_ != -1)
            {
                // On passing 20 frames a fade out (type 1) switches to the queued state and starts
                // a fade in (type 2), while a finished fade in sets type -1.
                ++fadeFrame_;
                if (fadeFrame_ > 20)
                {
                    fadeFrame_ = 0;
                    if (fadeType_ == 1)
                    {
                        fadeType_ = 2;
                        ChangeState(fadeState_);
                        fadeState_ = -1;
                    }
                    else
                    {
                        fadeType_ = -1;
                        return false;
                    }
                }
                return true;
            }

            return true;
        }

        /// <summary>
        /// One game step. It returns early while a dialog is open, and on extra fast-mode passes
        /// when another form is on top. It then picks the music, runs the exploreMode_ phase logic,
        /// updates objects, magic hits, popups and pickups, and finally handles the attack key, the
        /// ad redirect and the end-of-run key, which may switch forms.
        /// </summary>
        private bool _update(int frameCount, bool skip)
        {
            errFunc_ = 1;
            errLine_ = 0;

            if (dialog_ != null)
            {
                return true;
            }
            if ((frameCount > 0) && (formMan_.GetTopForm() != this))
            {
                return false;
            }

            // 探索位置の更新
            camX_ = AppData.Clamp(apdat_.explorePos_ - (view_.GetGameWidth() / 8), -120, (areaData_.GetExploreLength(apdat_.exploreStage_) - view_.GetGameWidth()) + 110);

            // 背景音楽の再生
            int bgmId = AppData.RESSOUND_BGM_BATTLE_00 + areaData_.id_;
            // The music defaults to the area's battle track; game over and clear play their
            // jingles, and the boss flag switches to the boss track except in the last area.
            if (state_ == STATE_GAME_OVER)
            {
                bgmId = AppData.RESSOUND_JINGLE_GAMEOVER;
            }
            else if (state_ == STATE_GAME_CLEAR)
            {
                bgmId = AppData.RESSOUND_JINGLE_CLEAR;
            }
            else if (isSe_boss_ && areaData_.id_ != apdat_.areaData_.Length - 1)
            {
                bgmId = AppData.RESSOUND_BGM_BATTLE_14;
            }
            apdat_.PlayBgm(bgmId);

            // --------------------------
            // 探索モードの遷移
            // --------------------------
            if (apdat_.exploreMode_ == 1)
            {
                // Intro phase: after 31 calls the state becomes STATE_GAME_QUEST and exploring
                // starts in mode 2.
                startFrame_++;
                if (startFrame_ > 30)
                {
                    ChangeState(STATE_GAME_QUEST);
                    SetExploreMode(2);
                }
            }
            else if (apdat_.exploreMode_ == 2)
            {
                // 初見スプラッシュのフラグ判定
                if (!apdat_.CheckAlreadyEvent(103))
                {
                    // Event 103 is executed whenever CheckAlreadyEvent reports it has not run yet.
                    apdat_.ExecEvent(103);
                }

                // Key 32 toggles pause. While paused, key 64 asks in a dialog whether to return to
                // town, and key 1048576 with MENU_CONFIG selected pushes SubForm(5); any other
                // menu value falls through the nested checks.
                if (canvas_.CheckKeyPulse(32))
                {
                    SetPause(!IsPause());
                }
                if (IsPause())
                {
                    if (canvas_.CheckKeyPulse(64))
                    {
                        SubForm dialog = SubForm.MakeDialog(2, "街に戻りますか<br><co=ff0000>スタミナは戻りません</co>", "はい\tいいえ");
                        formMan_.Push(dialog);
                    }
                    if (canvas_.CheckKeyPulse(1048576))
                    {
                        if (selectMenu_ != MENU_SCORE)
                        {
                            if (selectMenu_ != MENU_MENU)
                            {
                                if (selectMenu_ != MENU_EQUIPMENT)
                                {
                                    if (selectMenu_ == MENU_CONFIG)
                                    {
                                        return base.Push(new SubForm(5));
                                    }
                                }
                            }
                        }
                    }
                    // Paused frames end here with true, so walking, regeneration, objects and
                    // magic all freeze, and the later use of key 1048576 as the attack key is
                    // skipped.
                    return IsPause();
                }
                // The witch only walks forward while no enemy is in battle.
                if (!IsBattle())
                {
                    apdat_.explorePos_++;
                }
                if (isDrawBossBattle_)
                {
                    ++bossFrame_;
                    if (bossFrame_ > 30)
                    {
                        isDrawBossBattle_ = false;
                        bossFrame_ = 0;
                    }
                }
                //HP回復処理
                hpRegeneFrame_ += 50;
                // The counter returns to 0 on a match, so the interval restarts after each
                // regeneration.
                if (hpRegeneFrame_ == HP_REGENE_TIME)
                {
                    isHpRegene_ = true;
                    hpRegeneFrame_ = 0;
                }
                if (isHpRegene_)
                {
                    witch_.HpRegene();
                    isHpRegene_ = false;
                }
                //MP回復処理
                mpRegeneFrame_ += 50;
                if (mpRegeneFrame_ == MP_REGENE_TIME)
                {
                    isMpRegene_ = true;
                    mpRegeneFrame_ = 0;
                }
                if (isMpRegene_)
                {
                    witch_.MpRegene();
                    isMpRegene_ = false;
                }

                // Debug offsets are reapplied every exploring frame so changes made in the debug
                // form take effect during play.
                if (Config.DEBUG)
                {
                    SetStatusDebug();
                }
            }
            else
            {
                // Modes 5, 6 and 7 call ChangeState on every frame they last, resetting the soft
                // labels each time; turning the boss flag off lets the music choice above move to
                // the jingle or the area track.
                if (apdat_.exploreMode_ == 5)
                {
                    if (isSe_boss_)
                    {
                        isSe_boss_ = false;
                    }
                    ChangeState(STATE_GAME_GIFT);
                }
                else if (apdat_.exploreMode_ == 6)
                {
                    if (isSe_boss_)
                    {
                        isSe_boss_ = false;
                    }
                    ChangeState(STATE_GAME_OVER);
                }
                else if (apdat_.exploreMode_ == 7)
                {
                    if (isSe_boss_)
                    {
                        isSe_boss_ = false;
                    }
                    // fireworksFrame_ only advances in mode 7 and picks the fireworks animation
                    // frame in Draw.
                    ++fireworksFrame_;
                    ChangeState(STATE_GAME_CLEAR);
                }
            }

            // --------------------------
            // オブジェクトの制御
            // --------------------------

            for (int i = apdat_.exploreObjects_.Size() - 1; i >= 0; i--)
            {
                // Objects are visited from the end of the list so that RemoveElementAt(i) on an
                // enemy does not shift elements still to be visited.
                ObjectBase obj = apdat_.exploreObjects_.ElementAt(i);
                if (obj.baseType_ == Def.B_TYPE_HERO)
                {
                    witch_.Update(this);
                    //レベルアップ処理
                    if (isDrawLevelUp_)
                    {
                        levelUpFrame_++;
                        if (levelUpFrame_ > 80)
                        {
                            levelUpFrame_ = 0;
                            isDrawLevelUp_ = false;
                        }
                    }
                }
                else if (obj.baseType_ == Def.B_TYPE_ENEMY)
                {
                    Enemy enemy = (Enemy)obj;
                    // An enemy whose Update returns false is taken out of the list.
                    bool isEnd = enemy.Update(this);
                    if (!isEnd)
                    {
                        apdat_.exploreObjects_.RemoveElementAt(i);
                    }
                }
                else if (obj.baseType_ == AreaData.TREASURE_MONEY || obj.baseType_ == AreaData.TREASURE_EXP || obj.baseType_ == AreaData.TREASURE_CRYSTAL)
                {
                    Gift gift = (Gift)obj;
                    gift.Update(this);
                    // In chest mode the first key pulse 4194304 opens the chest; isGiftOpen_ stops
                    // later pulses from opening it again.
                    if (apdat_.exploreMode_ == 5 && !isGiftOpen_ && canvas_.CheckKeyPulse(4194304))
                    {
                        gift.Open(this);
                        isGiftOpen_ = true;
                    }
                }
                else if (obj.baseType_ == 2)
                {
                    //ボスが撃破されたら探索モードを切り替える
                    if (isBossDefeat_)
                    {
                        SetExploreMode(7);
                    }
                }
            }

            // 魔法の制御
            for (int i = apdat_.magics_.Size() - 1; i >= 0; i--)
            {
                // magicsObj_ holds the magic being processed so the hit test and damage call below
                // use the same object; UpdateMagic's result decides whether it is removed
                // afterwards.
                magicsObj_ = (Magics)apdat_.magics_.ElementAt(i);

                isAttackDelete_ = magicsObj_.UpdateMagic();
                // Status 0 magics are tested against every enemy and may hit several in one step;
                // status 1 magics skip the hit test and only check for removal.
                if (magicsObj_.status_ == 0)
                {
                    for (int j = apdat_.exploreObjects_.Size() - 1; j >= 0; j--)
                    {
                        ObjectBase obj = apdat_.exploreObjects_.ElementAt(j);
                        // The hit test builds both rectangles from centre points: the magic from
                        // posX_/posY_ with posW_/posH_, the enemy from x_/y_ with w_/h_, each
                        // shifted left and up by half its size.
                        if (obj.baseType_ == Def.B_TYPE_ENEMY)
                        {
                            // ダメージ計算
                            if (KairoMath.CheckHitRect(
                                (int)(magicsObj_.posX_ - (magicsObj_.posW_ / 2)),
                                (int)(magicsObj_.posY_ - (magicsObj_.posH_ / 2)),
                                (int)magicsObj_.posW_, (int)magicsObj_.posH_,
                                obj.x_ - obj.w_ / 2, obj.y_ - obj.h_ / 2, obj.w_, obj.h_))
                            {
                                // ダメージのフレーム数
                                Enemy enemy = (Enemy)obj;
                                // GetMagicAttack also clears the witch's charge for this magic
                                // type and adds to logTotalDamage_, so it runs exactly once per
                                // enemy hit.
                                magicDamage_ = GetMagicAttack(magicsObj_, witch_, enemy);
                                int effect = GetAttributeDamage(magicsObj_.type_, enemy.attribute_);
                                // Number sprite set for the popup: 35 for normal or weak hits, 38
                                // for strong ones, plus 1 for magic type 1 and 2 for type 2, so
                                // values run from 35 to 40; Draw shifts sets 35 to 37 left by 5.
                                int numberSeb = 35;

                                if (effect == ATTRIBUTE_STRONG)
                                {
                                    numberSeb = 38;
                                }

                                if (magicsObj_.type_ == 1)
                                {
                                    numberSeb++;
                                }
                                else if (magicsObj_.type_ == 2)
                                {
                                    numberSeb += 2;
                                }

                                //画像切替用変数
                                int random = Util.Random(7);

                                //ボーナスＥＸＰ画像用変数
                                int bigNum = 0;
                                int floatNum = 0;
                                int floatNum2 = 0;
                                // Splits the enemy's bonus EXP into a whole part and a tenths
                                // digit for the popup. Example: bonusExp_ 1.3 gives bigNum 1,
                                // floatNum 13 and floatNum2 13 - 10 = 3, drawn as 1 and 3 around a
                                // separator.
                                if (isBonusExp_)
                                {
                                    //小数点以下が0じゃない
                                    if ((enemy.bonusExp_ % 2) != 0)
                                    {
                                        bigNum = (int)enemy.bonusExp_;

                                        floatNum = (int)(enemy.bonusExp_ * 10);
                                        floatNum2 = floatNum - (bigNum * 10);
                                    }
                                    else//小数点以下が0
                                    {
                                        bigNum = (int)enemy.bonusExp_;
                                        floatNum2 = 0;
                                    }


                                }



                                // Popup entry layout: [0] x at the enemy's right half-width, [1] y
                                // just above the magic, [2] damage, [3] age, [4] random sideways
                                // drift, [5] number sprite set, [6] bonus whole part, [7] bonus
                                // tenths; the damage loop below and Draw read the same indices.
                                apdat_.damage_.Add(new int[] { enemy.x_ + (enemy.w_ / 2), (int)magicsObj_.posY_ - 10, magicDamage_, 0, random, numberSeb, bigNum, floatNum2 });
                                enemy.isBump_ = true;
                                enemy.isDamage_ = true;
                                magicsObj_.Hit();
                            }
                        }
                    }

                    // When the magic is removed, the witch's three charge slots are cleared and
                    // longplessFrame_ is set to MAGICPRESS_SE_COUNT, so the long press sound plays
                    // on the next charging call.
                    if (isAttackDelete_)
                    {
                        for (int k = 0; k < 3; k++)
                        {
                            witch_.magicFrame_[k] = 0;
                            witch_.magicLongPress_[k] = 0;
                            witch_.isAttackInvalid_[k] = false;
                        }
                        witch_.longplessFrame_ = Witch.MAGICPRESS_SE_COUNT;
                        apdat_.magics_.RemoveElementAt(i);
                    }

                }
                else if (magicsObj_.status_ == 1)
                {
                    if (isAttackDelete_)
                    {
                        for (int k = 0; k < 3; k++)
                        {
                            witch_.magicFrame_[k] = 0;
                            witch_.magicLongPress_[k] = 0;
                            witch_.isAttackInvalid_[k] = false;
                        }
                        witch_.longplessFrame_ = Witch.MAGICPRESS_SE_COUNT;
                        apdat_.magics_.RemoveElementAt(i);
                    }

                }
            }

            // ダメージ描画用処理
            for (int i = apdat_.damage_.Size() - 1; i >= 0; i--)
            {
                // damage_ entries age by one each call; a number popup is removed once its age
                // passes 20, a zero-damage popup once it passes 10.
                int[] damageObj = (int[])apdat_.damage_.ElementAt(i);
                damageObj[3]++;
                if (damageObj[2] != 0)
                {
                    if (damageObj[3] > 20)
                    {
                        apdat_.damage_.RemoveElementAt(i);
                    }
                }
                else
                {
                    if (damageObj[3] > 10)
                    {
                        apdat_.damage_.RemoveElementAt(i);
                    }
                }
            }
            // お金獲得処理
            for (int i = apdat_.enemyGift_.Size() - 1; i >= 0; i--)
            {
                // enemyGift_ coin entries: [0] x, [1] y, [2] amount, [3] age, [4] rising offset,
                // [6] a scroll counter, [7] the clamped scroll subtracted from x, [8] sprite
                // frame.
                int[] giftObj = (int[])apdat_.enemyGift_.ElementAt(i);
                int endY = -28;
                giftObj[3]++;
                // The coin rises until [4] reaches -28; after that it scrolls with the stage while
                // exploring out of battle, clamped to the same bounds as camX_.
                if (giftObj[4] != endY)
                {
                    giftObj[4] = Util.Easing2(endY, 15, 17, giftObj[3], 80);
                }
                else
                {
                    if (!IsBattle() && GetExploreMode() == 2)
                    {
                        giftObj[7] = AppData.Clamp(giftObj[6], -120, (areaData_.GetExploreLength(apdat_.exploreStage_) - view_.GetGameWidth()) + 110);
                        giftObj[6]++;
                    }
                }
                // Event 106 is executed when the coin comes within twice the witch's hit X and the
                // event has not run yet.
                if ((giftObj[0] - giftObj[7]) < (witch_.GetHitX() * 2))
                {
                    if (!apdat_.CheckAlreadyEvent(106))
                    {
                        apdat_.ExecEvent(106);
                    }
                }
                // Once the coin's on-screen x is left of the witch's hit X, its amount joins
                // addMoney_ and the entry is removed.
                if ((giftObj[0] - giftObj[7]) < witch_.GetHitX())
                {
                    apdat_.PlaySe(AppData.RESSOUND_SE_GET_COIN);
                    addMoney_ += giftObj[2];
                    apdat_.enemyGift_.RemoveElementAt(i);
                }
            }
            // 宝箱獲得処理
            for (int i = apdat_.treasureaGift_.Size() - 1; i >= 0; i--)
            {
                // treasureaGift_ entries: [0] x, [1] y, [2] treasure type, [3] amount, [4] age,
                // [5] x offset and [6] y offset, eased towards 20 and -35.
                int[] giftObj = (int[])apdat_.treasureaGift_.ElementAt(i);
                int endX = 20;
                int endY = -35;
                giftObj[4]++;
                if (giftObj[6] != endY)
                {
                    giftObj[5] = Graph.Easing(endX, 70, 60, giftObj[4], 80);
                    giftObj[6] = Util.Easing2(endY, 30, 32, giftObj[4], 80);
                }
                else
                {
                    // Once the y offset reaches -35 the run is marked clear.
                    isClear_ = true;
                }

                // Collecting pays by treasure type: money to addMoney_, EXP through AddExp, which
                // may level up, and crystals straight to apdat_.
                if ((giftObj[0] - giftObj[5]) < witch_.GetHitX())
                {
                    if (giftObj[2] == AreaData.TREASURE_MONEY)
                    {
                        apdat_.PlaySe(AppData.RESSOUND_SE_GET_COIN);
                        addMoney_ += giftObj[3];
                    }
                    else if (giftObj[2] == AreaData.TREASURE_EXP)
                    {
                        apdat_.PlaySe(AppData.RESSOUND_SE_GET_COIN);
                        AddExp(giftObj[3]);
                    }
                    else if (giftObj[2] == AreaData.TREASURE_CRYSTAL)
                    {
                        apdat_.PlaySe(AppData.RESSOUND_SE_GET_CRYSTAL);
                        apdat_.AddCrystal(giftObj[3]);
                    }
                    apdat_.treasureaGift_.RemoveElementAt(i);
                }
            }
            // witchMoney_ entries move right by [2] each call and rise until [6] reaches -22;
            // within this form only Init clears the vector.
            for (int m = witchMoney_.Size() - 1; m >= 0; m--)
            {
                int[] witchMoney = (int[])witchMoney_.ElementAt(m);
                int endX = 20;
                int endY = -22;
                witchMoney[4]++;
                if (witchMoney[6] != endY)
                {
                    witchMoney[0] += witchMoney[2];
                    witchMoney[6] = Util.Easing2(endY, 13, 15, witchMoney[4], 80);
                }
            }

            // 魔法のロングプレス解除処理
            if (!Active())
            {
                // While another form or dialog is active, charging is cancelled so a long press
                // can't continue behind it.
                for (int j = 0; j < 3; j++)
                {
                    witch_.magicFrame_[j] = 0;
                    witch_.magicLongPress_[j] = 0;
                }
            }

            // --------------------------
            // 魔女の攻撃処理
            // --------------------------

            //ロングプレス効果音再生
            if (witch_.isLongplessSe_)
            {
                // While the witch reports a long press, the charge sound repeats every
                // MAGICPRESS_SE_COUNT calls.
                witch_.longplessFrame_++;
                if (Witch.MAGICPRESS_SE_COUNT <= witch_.longplessFrame_)
                {
                    apdat_.PlaySe(AppData.RESSOUND_SE_MAGIC_LONGPLESS);
                    witch_.longplessFrame_ = 0;
                }
            }
            //魔女の攻撃処理
            if (canvas_.CheckKeyPulse(1048576))
            {
                // Key 1048576 fires the selected magic slot; the pause branch returns before this,
                // so the same key used in the pause menu never attacks.
                witch_.Attack(selAttack_);
            }

            // 広告遷移
            if (isAdWaitStr_)
            {
                // The flag is raised by the end key below, so the ad is requested on a later call,
                // after which the form switches to frmSelect_.
                CallAdMob();
                return formMan_.ChangeCurrentForm(apdat_.frmSelect_);
            }

            if (canvas_.CheckKeyPulse(2097152))
            {
                // Every end of a run, won or lost, stores logTotalDamage_ together with the
                // stage's attempt count.
                areaData_.SetStageTotalDamage(apdat_.exploreStage_, areaData_.stageDetail_[apdat_.exploreStage_][AreaData.DETAIL_COUNT], logTotalDamage_);
                if (GetExploreMode() == 6)
                {
                    // Game over: sets flag 8192, records the loss and writes 40 and 0 into save
                    // slots 10 and 11; money is not paid, so addMoney_ from this run is dropped.
                    isAdWaitStr_ = true;
                    if (!apdat_.FlagCheck(8192))
                    {
                        apdat_.FlagOn(8192);
                    }
                    AddLoseCount();
                    apdat_.save_.ints[10] = 40;
                    apdat_.save_.ints[11] = 0;
                }
                else
                {
                    // クリア数
                    AddClearCount();
                    // 最高値を更新
                    AddHighMoney(addMoney_);
                    // Clear: the clear count and the stage and area records are raised and the
                    // run's money is added to the saved total before the next form is chosen.
                    AddHighExp(addExp_);
                    // ステージの報酬は常にプラス
                    AddMoney(addMoney_);
                    // The first clear of an ending stage sets flag 4096; while flag 2048 is off
                    // the run ends and the ending form is shown instead of a select screen.
                    if (areaData_.IsEnding(apdat_.exploreStage_))
                    {
                        if (!apdat_.FlagCheck(4096))
                        {
                            apdat_.FlagOn(4096);
                        }
                        if (!apdat_.FlagCheck(2048))
                        {
                            apdat_.endExplore(apdat_.exploreArea_, apdat_.exploreStage_);
                            return formMan_.ChangeCurrentForm(apdat_.frmEnding_);
                        }
                    }

                    // On the last stage of the area the player returns to area select, otherwise
                    // to stage select; endExplore is called on every path before the form changes.
                    if ((areaData_.GetStageNum() - 1) <= apdat_.exploreStage_)
                    {
                        apdat_.endExplore(apdat_.exploreArea_, apdat_.exploreStage_);
                        return formMan_.ChangeCurrentForm(apdat_.frmSelectArea_);
                    }

                    apdat_.endExplore(apdat_.exploreArea_, apdat_.exploreStage_);
                    return formMan_.ChangeCurrentForm(apdat_.frmSelectStage_);
                }
            }

            // フレームの終了
            return true;
        }

        // 広告ロード
        public void CallAdMob()
        {
            // Creates, configures and loads an interstitial ad, then shows it and disposes it in
            // the finally block, leaving interstitial_ null. An exception during creation or
            // loading is logged and the method returns without showing anything; an exception from
            // Show is swallowed.
            try
            {
                interstitial_ = new InterstitialAd();
                interstitial_.SetAdUnitId("YOUR_AD_UNIT_ID");
                interstitial_.Load();
            }
            catch (Exception e)
            {
                if (Config.PRINT)
                {
                    Log.Info(e);
                }
                Log.Info(string.Empty + e, null);
                return;
            }

            if (interstitial_ != null)
            {
                try
                {
                    // Show the interstitial ad.
                    interstitial_.Show();
                    return;
                }
                catch (Exception)
                {
                    return;
                }
                finally
                {
                    if (interstitial_ != null)
                    {
                        interstitial_.Dispose();
                    }
                    interstitial_ = null;
                }
            }
        }

        // battle中かどうか
        public bool IsBattle()
        {
            // True when any object in exploreObjects_ is an Enemy with isBattle_ set; an empty
            // list gives false. _update uses it to stop the witch and coin scrolling during
            // fights.
            for (int i = 0; i < apdat_.exploreObjects_.Size(); i++)
            {
                ObjectBase obj = apdat_.exploreObjects_.ElementAt(i);
                if (obj is Enemy)
                {
                    if (((Enemy)obj).isBattle_)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // --------------------------
        // 描画処理
        // --------------------------
        public override void Draw(kairo.unity.ui.Graphics g)
        {
            // Draws in layers: black clear, tiled background, objects, magics, damage popups,
            // debug text, pickups, top and bottom bars, the per-mode overlay, pause dimming and
            // buttons, the ad box and finally the fade. Touch areas are registered while drawing,
            // so what a mode draws decides what can be touched.
            g.BeginGLRender(true);
            base.Draw(g);
            int screenH = view_.GetGameHeight();
            int screenW = view_.GetGameWidth();
            g.SetColor(0, 0, 0);
            g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
            // 背景の描画
            int map = apdat_.resBg_.seb[2].GetSprite(apdat_.exploreArea_, 0)[4];
            // counter is the scroll offset inside one background tile. camX_ is explorePos_ minus
            // an eighth of the screen width, clamped from -120 to the stage length minus the
            // screen width plus 110; adding ten tile widths keeps the modulo non-negative.
            // Example: tile width 256 and camX_ -120 give (-120 + 2560) % 256 = 136, so tiles are
            // drawn at x -136, 120, 376 and on until the screen is covered.
            int counter = (camX_ + (map * 10)) % map;
            for (int i = 0; i < screenW + map; i += map)
            {
                apdat_.resBg_.DrawSeb(g, i - counter, view_.GetGameHeight() - UNDERBAR_H, 2, apdat_.exploreArea_);
            }
            // 魔女・エネミーの描画
            for (int i = apdat_.exploreObjects_.Size() - 1; i >= 0; i--)
            {
                ObjectBase obj = apdat_.exploreObjects_.ElementAt(i);
                if (obj.baseType_ == Def.B_TYPE_HERO)
                {
                    witch_.Draw(g, counter, screenH, this);
                }
                else if (obj.baseType_ == Def.B_TYPE_ENEMY)
                {
                    Enemy enemy = (Enemy)obj;
                    enemy.Draw(g, counter, screenH, this);
                }
                else if (obj.baseType_ == AreaData.TREASURE_MONEY || obj.baseType_ == AreaData.TREASURE_EXP || obj.baseType_ == AreaData.TREASURE_CRYSTAL)
                {
                    Gift gift = (Gift)obj;
                    gift.Draw(g, counter, screenH, this);
                }
            }
            // 魔法の描画
            for (int i = apdat_.magics_.Size() - 1; i >= 0; i--)
            {
                Magics magicsObj = (Magics)apdat_.magics_.ElementAt(i);
                magicsObj.Draw(g);
            }

            // ダメージ数の描画
            for (int i = apdat_.damage_.Size() - 1; i >= 0; i--)
            {
                int[] damageObj = (int[])apdat_.damage_.ElementAt(i);
                int posX = 0;
                // Sprite sets 35 to 37 are the non-strong number sets, drawn 5 pixels further
                // left.
                if (damageObj[5] == 35 || damageObj[5] == 36 || damageObj[5] == 37)
                {
                    posX = -5;
                }
                // A non-zero damage popup drifts sideways by its random [4] value and rises; a
                // zero entry draws a miss sprite instead.
                if (damageObj[2] != 0)
                {
                    apdat_.DrawNumImage(g, damageObj[5], damageObj[2], damageObj[0] + Graph.Easing(damageObj[4], 30, 20, damageObj[3], 80), damageObj[1] - Util.Easing2(-15, 10, 12, damageObj[3], 80), posX, 2);
                }
                else
                {
                    apdat_.resQuest_.DrawSeb(g, damageObj[0], damageObj[1] - Graph.Easing(0, 20, 10, damageObj[3], 80), 31);
                }
                //ボーナスＥＸＰが0以外の場合
                if (damageObj[6] != 0)
                {
                    // Bonus EXP popups draw a label, then the whole part, a separator frame and
                    // the tenths digit, stepping right by 6, 5 and 3 pixels.
                    apdat_.resQuest_.DrawSeb(g, damageObj[0] - 5, damageObj[1] - Graph.Easing(0, 30, 20, damageObj[3], 80), 32);

                    apdat_.resCom_.seb[58].DrawFrame(g, damageObj[0], damageObj[1] - Graph.Easing(0, 30, 20, damageObj[3], 80), apdat_.resCom_.img, 10, -1);
                    apdat_.DrawNumImage(g, 58, damageObj[6], damageObj[0] + 6, damageObj[1] - Graph.Easing(0, 30, 20, damageObj[3], 80));
                    apdat_.resCom_.seb[58].DrawFrame(g, damageObj[0] + 6 + 5, damageObj[1] - Graph.Easing(0, 30, 20, damageObj[3], 80), apdat_.resCom_.img, 11, -1);
                    apdat_.DrawNumImage(g, 58, damageObj[7], damageObj[0] + 6 + 5 + 3, damageObj[1] - Graph.Easing(0, 30, 20, damageObj[3], 80));
                }
            }

            // 相性・ボーナス等のデバック描画
            if (Config.DEBUG && apdat_.save_.ints[15] == 1)
            {
                // Debug overlay, shown when save slot 15 is 1: slot 16 selects which formula's log
                // values are printed, matching the branch GetMagicAttack took, and the random
                // value line only appears when logNum_ is 1 or less.
                g.SetColor(AppData.COLOR_AQUA);
                int posX = 80;
                int posY = 60;
                if (apdat_.save_.ints[16] == 0)
                {
                    posY += 15;
                    g.DrawString("【山田式】", posX, posY);
                    posY += 15;
                    g.DrawString("相性=" + logCompatibility_, posX, posY);
                    posY += 15;
                    g.DrawString("ﾎﾞｰﾅｽ=" + (logBonus_ * 100) + "％", posX, posY);
                    posY += 15;
                    g.DrawString("魔力係数=" + logCoefficient_, posX, posY);

                }
                else
                {
                    posY += 15;
                    g.DrawString("【佐藤式】", posX, posY);
                    posY += 15;
                    g.DrawString("相性=" + logCompatibility_, posX, posY);
                    posY += 15;
                    g.DrawString("ﾎﾞｰﾅｽ=" + (logBonus_ * 100) + "％", posX, posY);
                    posY += 15;
                    g.DrawString("通常計算の数値=" + logNum_, posX, posY);
                    posY += 15;
                    g.DrawString((logNum_ <= 1) ? "ﾗﾝﾀﾞﾑ数値=" + logRan_ : string.Empty, posX, posY);
                }

                posX = 5;
                posY = 55;
                // Shows the stage's best score entry; a zero best value is printed as a first
                // attempt.
                int bestNum = areaData_.stageTotalDamage_[apdat_.exploreStage_][AreaData.VEST_NUM];
                int clearNum = areaData_.stageDetail_[apdat_.exploreStage_][AreaData.DETAIL_CLEAR_COUNT];
                int damageNum = areaData_.stageTotalDamage_[apdat_.exploreStage_][AreaData.VEST_TOTAL];
                g.DrawString("★ﾍﾞｽﾄｽｺｱ★ " + ((bestNum == 0) ? "初挑戦 " : (bestNum + " / " + clearNum + " 回目 : ")) + damageNum + " 点", posX, posY);
            }

            // エネミーの獲得
            for (int i = apdat_.enemyGift_.Size() - 1; i >= 0; i--)
            {
                // Coins are drawn at x minus their scroll [7] and y minus their rise [4], with the
                // amount on top.
                int[] giftObj = (int[])apdat_.enemyGift_.ElementAt(i);
                apdat_.DrawScaledSprites(g, giftObj[0] - giftObj[7], giftObj[1] - giftObj[4], apdat_.resQuest_.seb[29], apdat_.resQuest_.img, giftObj[8], 100);
                apdat_.DrawNumImage(g, 59, giftObj[2], giftObj[0] - giftObj[7], giftObj[1] - giftObj[4], 0, 34);
            }

            // 宝箱の獲得
            for (int i = apdat_.treasureaGift_.Size() - 1; i >= 0; i--)
            {
                int[] giftObj = (int[])apdat_.treasureaGift_.ElementAt(i);
                // Treasure type 6 alternates between two sprite frames every 4 frames at half
                // scale with no amount; other types show their sprite and amount.
                if (giftObj[2] == 6)
                {
                    apdat_.DrawScaledSprites(g, giftObj[0] - giftObj[5], giftObj[1] - giftObj[6], apdat_.resQuest_.seb[29], apdat_.resQuest_.img, giftObj[8] + ((loopCounter_ / 4) % 2), 50);
                }
                else
                {
                    apdat_.DrawScaledSprites(g, giftObj[0] - giftObj[5], giftObj[1] - giftObj[6], apdat_.resQuest_.seb[29], apdat_.resQuest_.img, giftObj[8], 100);
                    apdat_.DrawNumImage(g, 59, giftObj[3], giftObj[0] - giftObj[5], giftObj[1] - giftObj[6], 0, 34);
                }
            }

            // 獲得金銭
            for (int i = witchMoney_.Size() - 1; i >= 0; i--)
            {
                int[] witchMoney = (int[])witchMoney_.ElementAt(i);
                apdat_.DrawScaledSprites(g, witchMoney[0], witchMoney[1] - witchMoney[3] - witchMoney[6], apdat_.resQuest_.seb[29], apdat_.resQuest_.img, 1, 100);
            }

            // 魔法ボタン描画
            apdat_.DrawTopBar(g, false, true, witch_.hp_, witch_.mp_);
            // The top bar shows the witch's HP and MP; DrawMagicButton draws the bottom bar for
            // the current mode.
            DrawMagicButton(g, apdat_.exploreMode_);

            // 探索開始の演出
            if (apdat_.exploreMode_ == 1)
            {
                // The intro banner uses frame 3 in the last area and frame 0 elsewhere.
                if (areaData_.id_ != apdat_.areaData_.Length - 1)
                {
                    apdat_.resQuest_.DrawSeb(g, view_.GetGameWidth() / 2, view_.GetGameHeight() / 2, 1, 0);
                }
                else
                {
                    apdat_.resQuest_.DrawSeb(g, view_.GetGameWidth() / 2, view_.GetGameHeight() / 2, 1, 3);
                }
            }
            // 探索通常モード
            else if (apdat_.exploreMode_ == 2)
            {
                // ボス戦演出
                if (isDrawBossBattle_)
                {
                    apdat_.resQuest_.DrawSeb(g, view_.GetGameWidth() / 2, view_.GetGameHeight() / 2, 1, 4);
                }

                // 回復用のタッチ領域
                if (!IsPause())
                {
                    // While exploring and not paused, the left half of the play area between the
                    // bars becomes a touch area sending VALUE_MP_RECOVERY with the witch's
                    // recovery value in the low bits.
                    surface.GameView.AddTouch(g, surface.GameView.ID_KEYCLICK, 0, TOPBAR_H, view_.GetGameWidth() / 2, view_.GetGameHeight() - TOPBAR_H - UNDERBAR_H, surface.GameView.VALUE_MP_RECOVERY | witch_.recovery_);
                }
            }
            // 宝箱
            else if (apdat_.exploreMode_ == 5)
            {
                // Chest mode: the message window plus one touch area per gift object, placed right
                // of centre at the gift's y plus 50 and sending the soft key 2 code.
                DrawClearWindow(g, apdat_.exploreMode_);
                for (int i = apdat_.exploreObjects_.Size() - 1; i >= 0; i--)
                {
                    ObjectBase obj = apdat_.exploreObjects_.ElementAt(i);
                    if (obj.baseType_ == AreaData.TREASURE_MONEY || obj.baseType_ == AreaData.TREASURE_EXP || obj.baseType_ == AreaData.TREASURE_CRYSTAL)
                    {
                        Gift gift = (Gift)obj;
                        int posX = view_.GetGameWidth() / 2 + 20;
                        int posY = gift.y_ + 50;
                        surface.GameView.AddTouch(g, surface.GameView.ID_KEYCLICK, posX, posY, apdat_.resQuest_.seb[21], 0, surface.GameView.KEYID_SOFT2, TouchOption.Create().Margin(10, 30, 20, 20));
                    }
                }
            }
            // ゲームオーバー
            else if (apdat_.exploreMode_ == 6)
            {
                // Game over: message window, the game-over banner and, when the witch's property_
                // is non-zero, a line saying half the money was lost.
                DrawClearWindow(g, apdat_.exploreMode_);
                apdat_.resQuest_.DrawSeb(g, view_.GetGameWidth() / 2, view_.GetGameHeight() / 2, 1, 1);
                g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
                if (witch_.property_ != 0L)
                {
                    g.DrawStringBold("お金を半分失った・・・", view_.GetGameWidth() / 2, view_.GetGameHeight() / 2 + 15, AppData.COLOR_FONT_BLACK, 2);
                }
            }
            // クリア
            else if (apdat_.exploreMode_ == 7)
            {
                // Clear: the banner with area and stage numbers counted from 1, the fireworks
                // animation advancing one frame every two fireworksFrame_ steps, and the score bar
                // 60 pixels lower.
                int posX = view_.GetGameWidth() / 2;
                int posY = view_.GetGameHeight() / 2 - 30;
                DrawClearWindow(g, apdat_.exploreMode_);
                apdat_.resQuest_.DrawSeb(g, posX, posY, 1, 2);
                apdat_.DrawNumImage(g, 51, apdat_.exploreArea_ + 1, posX - 20, posY, 0, 36);
                apdat_.DrawNumImage(g, 51, apdat_.exploreStage_ + 1, posX + 20, posY, 0, 33);
                apdat_.resQuest_.DrawSeb(g, posX, posY, 27, fireworksFrame_ / 2 % apdat_.resQuest_.seb[27].GetMaxFrame());
                DrawScoreBar(g, posX, posY + 30 + 30);
            }
            //ポーズ時の処理
            if (IsPause())
            {
                // Pause covers the whole screen with a translucent black fill, then restores the
                // normal render mode.
                g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                g.SetRenderMode(1, 64, 0xbf);
                g.FillRect(0f, 0f, view_.GetGameWidth(), view_.GetGameHeight());
                g.SetRenderMode(0, 0xff, 0);
            }
            //ボタン類表示処理
            if (GetExploreMode() == 2)
            {
                // In mode 2 a button in the top right sends KEYID_5; its sprite is only drawn
                // while the form is active, but its touch area is always added.
                int posX = view_.GetGameWidth() - 50;
                int posY = AppData.VIEW_Y + 10;
                int buttonBase = 19;
                short[] bounding = apdat_.resQuest_.seb[buttonBase].GetBoundingRect(0);
                int width = bounding[2];
                int height = bounding[3];
                if (Active())
                {
                    apdat_.resQuest_.DrawSeb(g, posX, posY, buttonBase, 0);
                }
                surface.GameView.AddTouch(g, surface.GameView.ID_KEYCLICK, posX, posY, apdat_.resQuest_.seb[buttonBase], 0, surface.GameView.KEYID_5, TouchOption.Create().Margin(5, 5, 5, 5));

                if (IsPause())
                {
                    // While paused, a second button at x 7 sends KEYID_6 and is labelled as quit,
                    // the right button is labelled as resume, and the pause banner and the ground
                    // strip from resSelect_ are drawn under the footer.
                    posX = 7;
                    if (Active())
                    {
                        apdat_.resQuest_.DrawSeb(g, posX, posY, buttonBase, 1);
                    }
                    surface.GameView.AddTouch(g, surface.GameView.ID_KEYCLICK, posX, posY, apdat_.resQuest_.seb[buttonBase], 0, surface.GameView.KEYID_6, TouchOption.Create().Margin(5, 5, 5, 5));
                    g.SetColor(AppData.COLOR_WHITE);

                    g.DrawString("やめる", posX + (width / 2), posY + height, 2);
                    posX = view_.GetGameWidth() - 50;
                    g.DrawString("再開", posX + (width / 2), posY + height, 2);

                    apdat_.resQuest_.DrawSeb(g, view_.GetGameWidth() / 2, view_.GetGameHeight() / 2, 1, 6);

                    //フッター用素材
                    int groundBase = AppData.RESSELECT_SEB_GROUND;
                    short[] groundBound = apdat_.resSelect_.seb[groundBase].GetBoundingRect(0);
                    int groundW = groundBound[2];
                    int groundH = groundBound[3];
                    int groundY = view_.GetGameHeight() - groundH;
                    apdat_.resSelect_.DrawSeb(g, AppData.VIEW_X, groundY, groundBase, 0);

                    //フッター用メニュー
                    int imgSize = 55;
                    //menu画像
                    int menuW = 45;
                    // menu画像
                    int menuH = 45;
                    int menuX = 10;
                    int menuY = view_.GetGameHeight() - imgSize + ((imgSize - menuH) / 2);
                    // The footer is split into four equal slots, one per MENUNAME entry.
                    int blank = view_.GetGameWidth() / MENUNAME.Length;

                    // allcount is 4 -> score,menu,equip,config
                    for (int i = 0; i < MENUNAME.Length; i++)
                    {
                        // Only the MENU_CONFIG slot is drawn and made touchable; the other entries
                        // are skipped.
                        if (i != QuestForm.MENU_CONFIG)
                        {
                            continue;
                        }
                        // Centres a 45-pixel box in slot i. Example: a 320-pixel screen gives
                        // slots of 80, (80 - 45) / 2 = 17, and slot 3 at 17 + 240 = 257.
                        menuX = (((view_.GetGameWidth() / MENUNAME.Length) - menuW) / 2) + (i * blank);
                        // 外
                        g.SetColor(Graphics.GetColorOfRGB(170, 102, 29));
                        g.FillRect(menuX, menuY, menuW, menuH);
                        // 内
                        g.SetColor(Graphics.GetColorOfRGB(226, 157, 83));
                        g.FillRect(menuX + 2, menuY + 2, menuW - 4, menuH - 4);
                        apdat_.resCom_.DrawSeb(g, menuX, menuY, 44, i);

                        // While this slot's touch is first pressed, a half-transparent copy is
                        // drawn over it as press feedback.
                        if (selectMenu_ == i && touchPanel_.CheckFirstTouch(surface.GameView.ID_SELECT_MENU))
                        {
                            // 外
                            g.SetRenderMode(1, 0x80, 0xff);
                            g.SetColor(Graphics.GetColorOfRGB(170, 102, 29));
                            g.FillRect(menuX, menuY, menuW, menuH);
                            // 内
                            g.SetColor(Graphics.GetColorOfRGB(226, 157, 83));
                            g.FillRect(menuX + 2, menuY + 2, menuW - 4, menuH - 4);
                            g.SetRenderMode(0, 0xff, 0);
                            apdat_.resCom_.DrawSeb(g, menuX, menuY, 44, i);
                        }
                        // Touching sends VALUE_SELECTMENU with the slot index, which SetTouchValue
                        // stores in selectMenu_ for the pause menu check in _update.
                        surface.GameView.AddTouch(g, surface.GameView.ID_SELECT_MENU, menuX, menuY, menuW, menuH, surface.GameView.VALUE_SELECTMENU | i, TouchOption.Create().Margin(5, 5, 5, 5));
                    }
                    apdat_.DrawStatusBar(g, 0, view_.GetGameHeight() - imgSize);
                }
            }

            // 広告表示
            if (isAdWaitStr_)
            {
                DrawAdLoad(g);
            }
            // フェードイン描画
            if (fadeType_ != -1)
            {
                // Fade alpha eases from 0 to 255 over 20 frames for a fade out (type 1) and from
                // 255 to 0 otherwise; nothing is drawn at alpha 0.
                int alpha = 0;
                if (fadeType_ == 1)
                {
                    alpha = Graph.Easing(0, 0xff, 20, fadeFrame_, 0);
                }
                else
                {
                    alpha = Graph.Easing(0xff, 0, 20, fadeFrame_, 0);
                }
                if (alpha != 0)
                {
                    g.SetRenderMode(1, alpha, 255 - alpha);
                    g.SetColor(0, 0, 0);
                    g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
                    g.SetRenderMode(0, 0xff, 0);
                }
            }
            g.EndGLRender(false);
        }

        // --------------------------
        // ゲーム関連メソッド
        // --------------------------
        public void ChangeState(int state)
        {
            // Looks up the two soft label indices for the new state in softLabels_, passes the
            // matching AppData labels to SetSoftLabel and stores the state; a state outside 0 to 7
            // would run past the table.
            int[] softLabel = softLabels_[state];
            if (softLabel != null)
            {
                SetSoftLabel(AppData.softLabels_[softLabel[0]], AppData.softLabels_[softLabel[1]], null, null);
            }
            state_ = state;
        }

        /// <summary>
        /// Masks off the low 16 bits to get the touch type, while value carries the payload
        /// registered with the touch area; types this form does not handle go to the base class.
        /// </summary>
        public override void SetTouchValue(int type, int value)
        {
            type = (int)(type & 0xffff0000);
            switch (type)
            {
                case surface.GameView.VALUE_SELECT:
                    {
                        select_ = value;
                        break;
                    }
                case surface.GameView.VALUE_ATTACK:
                    {
                        // The first magic touch of the run only adopts the slot. Touching the
                        // selected slot again charges it. Touching another slot switches when the
                        // current slot has no charge, but fires the current slot first when it
                        // has; selAttack_ ends on the touched slot either way. Example: slot 0
                        // charged, touch slot 1: Attack(0), Charge(0), then selAttack_ becomes 1.
                        if (!isFirstAttack_)
                        {
                            selAttack_ = value;
                            isFirstAttack_ = true;
                        }
                        if (selAttack_ == value)
                        {
                            witch_.Charge(value);
                        }
                        else
                        {
                            if (witch_.magicLongPress_[selAttack_] == 0)
                            {
                                selAttack_ = value;
                            }
                            if (witch_.magicLongPress_[selAttack_] != 0)
                            {
                                witch_.Attack(selAttack_);
                            }
                            witch_.Charge(selAttack_);
                        }
                        selAttack_ = value;
                        break;
                    }
                case surface.GameView.VALUE_MP_RECOVERY:
                    {
                        // Recovery touches keep the payload and raise isMpRecovery_.
                        mpRecovery_ = value;
                        isMpRecovery_ = true;
                        break;
                    }
                case surface.GameView.VALUE_SELECTMENU:
                    {
                        selectMenu_ = value;
                        break;
                    }
                default:
                    {
                        base.SetTouchValue(type, value);
                        break;
                    }
            }
        }

        /// <summary>
        /// Counterpart of SetTouchValue that returns the stored value for the masked type; index is
        /// only passed on to the base class.
        /// </summary>
        public override int GetTouchValue(int type, int index)
        {
            type = (int)(type & 0xffff0000);
            switch (type)
            {
                case surface.GameView.VALUE_SELECT:
                    {
                        return select_;
                    }
                case surface.GameView.VALUE_ATTACK:
                    {
                        return selAttack_;
                    }
                case surface.GameView.VALUE_MP_RECOVERY:
                    {
                        return mpRecovery_;
                    }
                case surface.GameView.VALUE_SELECTMENU:
                    {
                        return selectMenu_;
                    }
                default:
                    {
                        return base.GetTouchValue(type, index);
                    }
            }
        }

        // タッチ時の処理
        public override bool OnTouchEvent(TouchEvent e)
        {
            // Returns true for every raw touch event without acting on it.
            return true;
        }

        // [ResumeRequest]
        public override bool Resume() { base.Resume(); return true; }

        // [Finish]
        public override bool Finish()
        {
            // Releases the background and quest sprite sets and nulls them so the next Init
            // reloads them; resSelect_ stays loaded.
            base.Finish();

            if (apdat_.resBg_ != null)
            {
                apdat_.resBg_.Dispose();
            }
            apdat_.resBg_ = null;

            if (apdat_.resQuest_ != null)
            {
                apdat_.resQuest_.Dispose();
            }
            apdat_.resQuest_ = null;

            return true;
        }

        /// <summary>
        /// exploreMode_ lives in apdat_, so these accessors read and write the shared phase value.
        /// </summary>
        public void SetExploreMode(int mode)
        {
            apdat_.exploreMode_ = mode;
        }

        public int GetExploreMode()
        {
            return apdat_.exploreMode_;
        }

        // 魔女のステータスを変更
        private void SetWitchState(int state)
        {
            witch_.state_ = state;
        }

        /// <summary>
        /// Compares the magic attribute with the enemy attribute on a cycle: equal is SAME,
        /// otherwise the higher value is STRONG, except that 0 beats 2, so 1 beats 0, 2 beats 1 and
        /// 0 beats 2. Example: magic 0 against enemy 2 first gives WEAK by comparison, then the
        /// special case turns it STRONG. Every pair of ints matches a branch, so -1 is never
        /// returned.
        /// </summary>
        private int GetAttributeDamage(int selAttribute, int enemyAttribute)
        {
            int attribute = -1;
            // ダメージアップ
            if (selAttribute == enemyAttribute)
            {
                attribute = ATTRIBUTE_SAME;
            }
            else if (selAttribute < enemyAttribute)
            {
                attribute = ATTRIBUTE_WEAK;
            }
            else if (selAttribute > enemyAttribute)
            {
                attribute = ATTRIBUTE_STRONG;
            }
            // 特殊処理
            if (selAttribute == 2 && enemyAttribute == 0)
            {
                attribute = ATTRIBUTE_WEAK;
            }
            else if (selAttribute == 0 && enemyAttribute == 2)
            {
                attribute = ATTRIBUTE_STRONG;
            }
            return attribute;
        }

        /// <summary>
        /// Computes one hit's damage with the formula chosen by save slot 16, scales it for splash
        /// distance, adds it to logTotalDamage_ and clears the witch's charge for this magic type.
        /// A strong hit also raises the enemy's bonusExp_ and sets isBonusExp_. In game over it
        /// returns 0 before changing anything.
        /// </summary>
        private int GetMagicAttack(Magics magics, Witch witch, Enemy enemy)
        {

            //まほうのダメージ計算は
            //攻撃力 ＝ 魔女の魔力 × 魔力係数(1.5～4) 
            //ダメージ ＝ (攻撃力 - (相手の)防御力／4)×通常α＋ボーナスα(強い or 弱い)
            float resultDmg = 0;
            string compatibility = "同じ";
            double ran = 90 + Util.Random(36); //０．９〜１．２５
            double bonus = ran / 100;

            //ゲームオーバー時は常にダメージ０である
            if (apdat_.exploreMode_ == 6)
            {
                return 0;
            }

            // Slot 16 equal to 0: the witch's ATK picks a coefficient of 1.5 below 10, then 0.5
            // more for each band of 20, up to 4.0 at 90 or more.
            if (apdat_.save_.ints[16] == 0)
            {
                //係数
                double coe = 1;
                if (witch.atk_ < 10)
                {
                    coe = 1.5;
                }
                else if (witch.atk_ < 30)
                {
                    coe = 2.0;
                }
                else if (witch.atk_ < 50)
                {
                    coe = 2.5;
                }
                else if (witch.atk_ < 70)
                {
                    coe = 3.0;
                }
                else if (witch.atk_ < 90)
                {
                    coe = 3.5;
                }
                else
                {
                    coe = 4.0;
                }

                //攻撃属性によるボーナス＋α
                int damageAttributeType = GetAttributeDamage(magics.type_, enemy.attribute_);
                // Strong hits draw a higher bonus and add 0.1 plus 0.1 per LongPressAttribute_ to
                // bonusExp_; weak hits draw a lower bonus; same attribute keeps the default.
                isBonusExp_ = false;
                if (damageAttributeType == ATTRIBUTE_STRONG)
                {
                    compatibility = "強い";
                    ran = 135 + Util.Random(26);
                    bonus = ran / 100;
                    //ＥＸＰ増加
                    enemy.bonusExp_ = enemy.bonusExp_ + 0.1 + (magics.LongPressAttribute_ * 0.1);
                    isBonusExp_ = true;
                }
                else if (damageAttributeType == ATTRIBUTE_WEAK)
                {
                    compatibility = "弱い";
                    ran = 50 + Util.Random(16);
                    bonus = ran / 100;
                }

                // Damage is (charge + power × coefficient - DEF / 4) × bonus, with DEF / 4 in
                // integer division. Example: charge 5, power 20, ATK 40 (coefficient 2.5), DEF 16
                // and bonus 1.0 give 5 + 50 - 4 = 51.
                resultDmg = (float)((witch_.magicLongPress_[magics.type_] + (witch_.magic_[magics.type_] * coe) - (enemy.def_ / 4)) * bonus);

                //(resultDmg <= 0)ダメージが０になったらミスかどうかの判定を出す
                if (resultDmg <= 0)
                {
                    // A result of 0 or less misses when Util.Random(101) falls below the witch's
                    // mistake_ value, otherwise it becomes 1.
                    int rate = Util.Random(101);

                    if (rate < witch_.mistake_)
                    {
                        resultDmg = 0;
                    }
                    else
                    {
                        resultDmg = 1;
                    }
                }
                logCompatibility_ = compatibility;
                logBonus_ = bonus;
                logCoefficient_ = coe;

            }
            else
            {

                // Any other slot 16 value: the same attribute bonuses, but bonusExp_ only grows by
                // 0.1 and ATK enters the damage directly.
                int damageAttributeType = GetAttributeDamage(magics.type_, enemy.attribute_);
                isBonusExp_ = false;
                if (damageAttributeType == ATTRIBUTE_STRONG)
                {
                    compatibility = "強い";
                    ran = 135 + Util.Random(26);
                    bonus = ran / 100;
                    enemy.bonusExp_ += 0.1;
                    isBonusExp_ = true;
                }
                else if (damageAttributeType == ATTRIBUTE_WEAK)
                {
                    compatibility = "弱い";
                    ran = 50 + Util.Random(16);
                    bonus = ran / 100;
                }

                int gaussian = 0;
                double rndValue = 2 + Util.Random(2);
                // Damage is (ATK / 2 + charge + power / 2 - DEF) × bonus, truncated, with integer
                // halves. Example: ATK 40, charge 5, power 20, DEF 16 and bonus 1.0 give 20 + 5 +
                // 10 - 16 = 19, and rndValue is added afterwards.
                resultDmg = (int)(((witch.atk_ / 2) + witch_.magicLongPress_[magics.type_] + (witch_.magic_[magics.type_] / 2) - enemy.def_) * bonus);

                gaussian = (int)resultDmg;

                // A non-positive result either misses or becomes rndValue × bonus, one more for
                // strong and one less otherwise, but never below 1.
                if (resultDmg <= 0)
                {
                    int rate = Util.Random(101);
                    if (rate < witch_.mistake_)
                    {
                        resultDmg = 0;
                    }
                    else
                    {
                        resultDmg = (int)(rndValue * bonus);
                        if (damageAttributeType == ATTRIBUTE_STRONG)
                        {
                            resultDmg++;
                        }
                        else if (damageAttributeType == ATTRIBUTE_WEAK)
                        {
                            resultDmg--;
                        }
                        else if (damageAttributeType == ATTRIBUTE_SAME)
                        {
                            resultDmg--;
                        }
                        resultDmg = (resultDmg <= 0) ? 1 : resultDmg;
                    }
                }
                else
                {
                    resultDmg += (int)rndValue;
                }
                logCompatibility_ = compatibility;
                logBonus_ = bonus;
                logNum_ = gaussian;
                logRan_ = rndValue;


            }


            //スプラッシュ魔法
            if (magics.type_ == 2)
            {
                //ちょうど正面が100％ ( y - p ) / (Y - P);
                float hit = enemy.x_ - magics.posX_;
                float dmg = resultDmg;
                //負の値なら少なくとも正面にいるので１００％を返す
                if (hit < 0)
                {
                    resultDmg = dmg;
                }
                else
                {
                    //Ｘ＝１００×Ｙ÷Ｐ
                    float percent = (hit * 100f) / magics.posW_;
                    //どれだけ外れているか
                    percent = 100 - percent;
                    resultDmg = (dmg * percent) / 100;
                }

                //ダメージが負の値の場合補正を入れる
                if (resultDmg < 0)
                {
                    resultDmg = 0;
                }

            }

            //総計ダメージの計算
            logTotalDamage_ += (int)resultDmg;

            //ここでやらなきゃ正しい演出がされないので
            witch_.magicFrame_[magics.type_] = 0;
            witch_.magicLongPress_[magics.type_] = 0;
            witch_.isAttackInvalid_[magics.type_] = false;
            witch_.longplessFrame_ = Witch.MAGICPRESS_SE_COUNT;



            return (int)resultDmg;
        }

        /// <summary>
        /// Cost is half the slot's magic power plus a tenth of chara_'s ATK, both in integer
        /// division. Example: power 20 and ATK 40 give 10 + 4 = 14.
        /// </summary>
        private int GetAttackMp(int selAttribute)
        {
            int cost = 0;
            //魔法の正しい消費計算
            cost = ((witch_.magic_[selAttribute] / 2) + (chara_.GetStatus(Def.STATUS_ATK) / 10));

            return cost;
        }

        // ゲームオーバーの表示ウインドウ
        public void DrawClearWindow(kairo.unity.ui.Graphics g, int mode)
        {
            // Draws the message window sprite at the bottom of the screen and lays out the message
            // for mode 6, 7 or 5 inside its bounding size; clearing an ending stage before flag
            // 4096 is set shows a special message, and other modes pass a null message.
            int _spr = 33;
            short[] _boundingRect = apdat_.resCom_.seb[_spr].GetBoundingRect(0);
            int w = _boundingRect[2];
            int h = _boundingRect[3];

            string msg = null;
            if (mode == 6)
            {
                msg = LT("ざんねん<br>買い物したりレベルを上げて<br>再チャレンジしよう！");
            }
            else if (mode == 7)
            {
                msg = LT("おめでとう！<br>次に進もう！！");
                if (areaData_.IsEnding(apdat_.exploreStage_) && !apdat_.FlagCheck(4096))
                {
                    msg = LT("やったー！！<br>失われたオーブを<br>取り戻したぞ！！");
                }
            }
            else if (mode == 5)
            {
                msg = LT("宝箱だ！<br>タッチで開けてみよう");
            }
            apdat_.resCom_.DrawSeb(g, 0, view_.GetGameHeight(), _spr);
            TextLayout.Draw(g, msg, 0, view_.GetGameHeight() - h, w, h, AppData.COLOR_FONT_BLACK, 4, 34);
        }

        // 魔法ボタンの描画
        public void DrawMagicButton(kairo.unity.ui.Graphics g, int mode)
        {
            // [Cover]
            apdat_.resQuest_.DrawSeb(g, 0, view_.GetGameHeight(), 23);
            // Draws the bottom bar. In modes 1 and 2 it shows the three magic slots with charge
            // gauges and registers their touch areas; in other modes it shows one button that
            // sends soft key 1 in modes 6 and 7 once isOkButton_ is set, and soft key 2 in chest
            // mode until the chest is opened.
            apdat_.resQuest_.DrawSeb(g, 0, view_.GetGameHeight() - UNDERBAR_H, 28);
            int blockHeight = apdat_.resQuest_.seb[28].GetSprite(0, 0)[5];
            int buttonY = view_.GetGameHeight() - UNDERBAR_H - (blockHeight / 2);
            if (Active())
            {
                apdat_.resQuest_.DrawSeb(g, view_.GetGameWidth() - 5, buttonY, 30);
            }
            // タッチ時のカバー
            int buttonW = apdat_.resQuest_.seb[30].GetSprite(0, 0)[5];
            int buttonWW = apdat_.resQuest_.seb[30].GetSprite(0, 0)[4];
            //[Magic]
            if (mode == 2)
            {
                if (!IsPause())
                {
                    // A second recovery touch area covers the right-hand button and a strip above
                    // it, five button sprite heights tall.
                    surface.GameView.AddTouch(g, surface.GameView.ID_KEYCLICK, view_.GetGameWidth() - buttonWW - 10, buttonY - (blockHeight * 4), buttonWW + 10, buttonW * 5, surface.GameView.VALUE_MP_RECOVERY | witch_.recovery_);
                }
                // A blinking marker cycles every 4 frames while GetConsumptionMp(selAttack_) is
                // false.
                if (!witch_.GetConsumptionMp(selAttack_) && GetExploreMode() == 2)
                {
                    apdat_.resQuest_.DrawSeb(g, view_.GetGameWidth() - buttonWW + 5, buttonY, 24, frame_ / 4 % apdat_.resQuest_.seb[24].GetMaxFrame());
                }
            }
            // 金銭表示エリア
            apdat_.DrawNumImage(g, 52, addMoney_, 17, buttonY, 0, 33);
            apdat_.DrawNumImage(g, 52, addExp_, 80, buttonY, 0, 33);
            int magicH = apdat_.resQuest_.seb[0].GetSprite(0, 0)[5];
            int magicPosX = 40;
            int magicBW = 80;
            int magicY = view_.GetGameHeight() - magicH - 4;
            if (apdat_.exploreMode_ == 2 || apdat_.exploreMode_ == 1)
            {
                for (int i = 0; i < 3; i++)
                {
                    int posX = magicPosX + (i * magicBW);
                    // Slots that are waiting or blocked are drawn darkened and get no gauge.
                    if (witch_.isAttackWait_[i] || witch_.isAttackInvalid_[i])
                    {
                        g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                        g.SetRenderMode(1, 0x80, 64);
                        apdat_.resQuest_.DrawSeb(g, posX, magicY, 0, i);
                        g.SetRenderMode(0, 0xff, 0);
                    }
                    else
                    {
                        apdat_.resQuest_.DrawSeb(g, posX, magicY, 0, i);
                        if (selAttack_ == i)
                        {
                            int status = witch_.magicLongPress_[i];
                            int max = Witch.MAGICPRESS_LIMIT;
                            int x = posX;
                            int y = magicY;
                            int width = 60;
                            int LONGPRESS = i;
                            // The gauge scales the charge to the 56 usable pixels of a 60-pixel
                            // bar. Example: with a limit of 100 and a charge of 50, 50 × 56 / 100
                            // = 28; a non-positive limit is replaced by a full bar.
                            if (max <= 0)
                            {
                                status = 1;
                                max = 1;
                            }
                            status = AppData.Clamp(status, 0, max);
                            int gaugeW = 0;
                            if (max > 0)
                            {
                                gaugeW = (status * (width - 4)) / max;
                            }
                            if (gaugeW > 0)
                            {
                                apdat_.DrawSeb(g, x, y, apdat_.resQuest_.seb[0], apdat_.resQuest_.img, 4 + LONGPRESS, 1000, 1000, -1, gaugeW);
                            }

                            // フル演出
                            if (status == max)
                            {
                                magicFullFrame_[i]++;
                                if (magicFullFrame_[i] < 30)
                                {
                                    apdat_.resQuest_.DrawSeb(g, posX, magicY - Graph.Easing(0, 10, 5, magicFullFrame_[i], 80), 33);
                                }
                            }
                            else
                            {
                                magicFullFrame_[i] = 0;
                            }
                        }
                    }
                    if (Config.DEBUG && apdat_.save_.ints[15] == 1)
                    {
                        g.SetColor(AppData.COLOR_WHITE);
                        g.DrawString(string.Empty + witch_.waitMagicFrame_[i], posX, magicY, 2);
                    }
                    // Each slot shows its power plus current charge as a number.
                    apdat_.DrawNumImage(g, 34, witch_.magicLongPress_[i] + witch_.magic_[i], posX - 30, magicY, 0, 1);
                    // Magic touch areas send VALUE_ATTACK with the slot index, one 80-pixel-wide
                    // strip per slot, and are not added while paused.
                    if (mode == 2 || apdat_.exploreMode_ == 1)
                    {
                        if (!IsPause())
                        {
                            surface.GameView.AddTouch(g, surface.GameView.ID_MAGIC, posX - magicPosX, magicY, magicBW, magicH, surface.GameView.VALUE_ATTACK | i);
                        }
                    }
                }
            }
            else
            {
                int posX = magicPosX + 2 * magicBW;
                if (mode == 6 || mode == 7)
                {
                    if (isOkButton_)
                    {
                        apdat_.resQuest_.DrawSeb(g, posX, magicY, 26);
                        surface.GameView.AddTouch(g, surface.GameView.ID_KEYCLICK, posX - magicPosX, magicY, magicBW, magicH, surface.GameView.KEYID_SOFT1, TouchOption.Create().Margin(30, 30, 10, 10));
                    }
                }
                else
                {
                    if (!isGiftOpen_)
                    {
                        apdat_.resQuest_.DrawSeb(g, posX, magicY, 26);
                        surface.GameView.AddTouch(g, surface.GameView.ID_KEYCLICK, posX - magicPosX, magicY, magicBW, magicH, surface.GameView.KEYID_SOFT2, TouchOption.Create().Margin(30, 30, 10, 10));
                    }
                }

                //押した時に描画される見た目
                if (touchPanel_.CheckFirstTouch(34))
                {
                    g.SetRenderMode(1, 0x80, 0xff);
                    apdat_.resQuest_.DrawSeb(g, posX, magicY, 26);
                    g.SetRenderMode(0, 0xff, 0);
                }
            }
        }

        public bool IsPause()
        {
            return isPause_;
        }

        public void SetPause(bool isPause)
        {
            isPause_ = isPause;
        }

        /// <summary>
        /// Adds EXP to the run total and to chara_: witchExp_[0] is progress, [1] the threshold and
        /// [2] the lifetime total. Reaching the threshold levels up once: the surplus becomes the
        /// new progress and the threshold grows by 10 percent, truncated. Example: progress 90,
        /// threshold 100, gain 25 leave progress 15 and threshold 110. A single call raises at most
        /// one level.
        /// </summary>
        public void AddExp(int exp)
        {
            addExp_ += exp;
            if (chara_.witchExp_[1] <= (chara_.witchExp_[0] + exp))
            {
                //レベルアップ画像の表示
                isDrawLevelUp_ = true;
                double coefficient = 1.10;
                int keepExp = (chara_.witchExp_[0] + exp) - chara_.witchExp_[1];
                chara_.witchExp_[0] = chara_.witchExp_[1];
                chara_.witchExp_[2] += exp;
                chara_.witchExp_[1] = (int)(chara_.witchExp_[0] * coefficient);
                chara_.witchExp_[0] = keepExp;
                apdat_.save_.lngs[2]++;
                // save_.lngs[2] counts level ups and limits each gain to 1 + Util.Random(k), with
                // k 5 below 10 levels, 3 below 25, 2 below 50 and 1 after; the same gains go to
                // chara_'s status and to the live witch, while current HP and MP stay as they are.
                int k = 0;
                if (apdat_.save_.lngs[2] < 10)
                {
                    k = 5;
                }
                else if (apdat_.save_.lngs[2] < 25)
                {
                    k = 3;
                }
                else if (apdat_.save_.lngs[2] < 50)
                {
                    k = 2;
                }
                else
                {
                    k = 1;
                }
                upHp_ = 1 + Util.Random(k);
                upMp_ = 1 + Util.Random(k);
                upDef_ = 1 + Util.Random(k);
                upAtk_ = 1 + Util.Random(k);
                upRec_ = 1 + Util.Random(k);
                chara_.status_[Def.STATUS_MAXHP] += upHp_;
                chara_.status_[Def.STATUS_MAXMP] += upMp_;
                chara_.status_[Def.STATUS_DEF] += upDef_;
                chara_.status_[Def.STATUS_ATK] += upAtk_;
                chara_.status_[Def.STATUS_RECOVERY] += upRec_;
                witch_.maxHp_ += upHp_;
                witch_.maxMp_ += upMp_;
                witch_.def_ += upDef_;
                witch_.atk_ += upAtk_;
                witch_.recovery_ += upRec_;
            }
            else
            {
                chara_.witchExp_[0] += exp;
                chara_.witchExp_[2] += exp;
            }
        }

        // クエストで獲得した金を返す
        public long AddMoney(int add)
        {
            // Adds to the saved money total and returns the new total; a negative amount lowers
            // it.
            apdat_.save_.lngs[Def.ARRAY_LNGS_SAVE_MONEY] = apdat_.save_.lngs[Def.ARRAY_LNGS_SAVE_MONEY] + add;
            return apdat_.save_.lngs[Def.ARRAY_LNGS_SAVE_MONEY];
        }

        /// <summary>
        /// Raises the stage record and the area record independently, each only when the new value
        /// is higher; AddHighMoney below works the same way.
        /// </summary>
        public void AddHighExp(int exp)
        {
            if (areaData_.stageDetail_[apdat_.exploreStage_][AreaData.DETAIL_HIGH_EXP] < exp)
            {
                areaData_.stageDetail_[apdat_.exploreStage_][AreaData.DETAIL_HIGH_EXP] = exp;
            }
            if (areaData_.areaDetail_[AreaData.DETAIL_HIGH_EXP] < exp)
            {
                areaData_.areaDetail_[AreaData.DETAIL_HIGH_EXP] = exp;
            }
        }

        public void AddHighMoney(int money)
        {
            if (areaData_.stageDetail_[apdat_.exploreStage_][AreaData.DETAIL_HIGH_MONEY] < money)
            {
                areaData_.stageDetail_[apdat_.exploreStage_][AreaData.DETAIL_HIGH_MONEY] = money;
            }
            if (areaData_.areaDetail_[AreaData.DETAIL_HIGH_MONEY] < money)
            {
                areaData_.areaDetail_[AreaData.DETAIL_HIGH_MONEY] = money;
            }
        }

        // ステージクリア数の獲得
        public void AddClearCount()
        {
            // Stage and area clear counters rise together.
            areaData_.stageDetail_[apdat_.exploreStage_][AreaData.DETAIL_CLEAR_COUNT]++;
            areaData_.areaDetail_[AreaData.DETAIL_CLEAR_COUNT]++;
        }

        // クエスト総数の獲得
        public void AddDetailCount()
        {
            // Called from Init, so every started run counts as an attempt, win or lose.
            areaData_.stageDetail_[apdat_.exploreStage_][AreaData.DETAIL_COUNT]++;
            areaData_.areaDetail_[AreaData.DETAIL_COUNT]++;
        }

        // 挑戦失敗回数の獲得
        public void AddLoseCount()
        {
            // Called only on the game-over end path in _update.
            areaData_.stageDetail_[apdat_.exploreStage_][AreaData.DETAIL_LOSECOUNT]++;
            areaData_.areaDetail_[AreaData.DETAIL_LOSECOUNT]++;
        }

        // 魔族討伐数の獲得
        public void AddSubjugation()
        {
            // Increments the stage and area defeat counters by one.
            areaData_.stageDetail_[apdat_.exploreStage_][AreaData.DETAIL_SUBJUGATION]++;
            areaData_.areaDetail_[AreaData.DETAIL_SUBJUGATION]++;
        }

        // 広告表示

        public void DrawAdLoad(kairo.unity.ui.Graphics g)
        {
            // Draws a 140 × 35 box centred horizontally with its top 50 pixels above the screen
            // middle, using the same two-tone frame as the pause footer, with adStr_ centred
            // inside.
            int width = 140;
            int height = 35;
            int posX = (view_.GetGameWidth() / 2) - (width / 2);
            int posY = (view_.GetGameHeight() / 2) - 50;
            //外
            g.SetColor(Graphics.GetColorOfRGB(170, 102, 29));
            g.FillRect(posX, posY, width, height);
            //中
            g.SetColor(Graphics.GetColorOfRGB(226, 157, 83));
            g.FillRect(posX + 2, posY + 2, width - 4, height - 4);
            //文字
            g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
            g.DrawStringBold(adStr_, view_.GetGameWidth() / 2, posY + (height / 2), AppData.COLOR_FONT_BLACK, 34);
        }

        // 獲得状態の表示
        public void DrawScoreBar(kairo.unity.ui.Graphics g, int x, int y)
        {
            // Uses the score background's bounding size to offset both the sprite and the run's
            // total damage number from (x, y); Draw calls it 60 pixels below the clear banner.
            int _spr = 65; //score_bg
            short[] _boundingRect = apdat_.resCom_.seb[_spr].GetBoundingRect(0);
            int w = _boundingRect[2];
            int h = _boundingRect[3];
            int posX = x - w - 1;
            int posY = y - h - 1;
            apdat_.resCom_.DrawSeb(g, posX + (w / 2), posY, 65);
            //加算ダメージ枠にダメージ表示
            apdat_.DrawNumImage(g, 54, logTotalDamage_, x + (w / 2) - 5, y - 1 - (h / 2), 0, 36);
        }
    }
}
