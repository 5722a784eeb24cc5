/*
 * Runs the boot screen: Init loads or creates the system save, copies one legacy record into it,
 * loads the loading-screen sprites and starts a background thread on Run. Run moves state_ through
 * BOOT, LOAD and FINISH (or ERROR), loads every game resource and data table into AppData, may
 * show the agreement subform, starts the service and shows an interstitial. Meanwhile Update and
 * Draw run each frame on the UI side and read the fields the thread writes: state_, loadCnt_,
 * loadMax_, bowWait_ and errLine_. Update shows the error dialog in ERROR and switches to the
 * title form in FINISH.
 */
namespace form {
	using System;
	
	using kairo.unity.ad;
	using kairo.unity.io;
	using kairo.unity.ui;
	using kairo.unity.util;
	using main;
	using system;
	using java.lang;
	using java.util;
	using kairo.common.cfg;
	/// <summary>
	/// Implements JRunnable so that Init can hand the form itself to a JThread; Run and the frame
	/// callbacks work on the same instance at the same time.
	/// </summary>
	public class BootForm : MyFormBase , JRunnable {
		private int[] spriteBg_ = new int[12];
		/// <summary>
		/// Cycles through 0..WAIT*4-1, that is 0..15, and drives the dots after the loading text.
		/// </summary>
		private int frame_;
		private int loop_;		// aniタイマ
		/// <summary>
		/// Countdown in 50 ms steps after loading. While it is nonzero the dots are hidden and the
		/// load sprite shows frame 2.
		/// </summary>
		private int bowWait_;
		private int bowFrame_;
		/// <summary>
		/// Progress counters written by the loader thread and read by LoadBox for the gauge.
		/// </summary>
		private int loadMax_;
		private int loadCnt_;
		private byte[] regist_;
		private int finishAnimFrame_;
		private int preFinishState_;
		private SubForm dialog_;
		private string error_;
		/// <summary>
		/// Kept so the error path can log it and pass it to SpForm.
		/// </summary>
		private Exception e_;
		private JThread th_;
		private ResourceManager resLoad_;
		/// <summary>
		/// One of the STATE_* values, set only through ChangeState.
		/// </summary>
		private int state_;
		/// <summary>
		/// Frames per animation dot.
		/// </summary>
		private static int WAIT = 4;
		/// <summary>
		/// Sprite indices into resLoad_, which is read from load.dat.
		/// </summary>
		private static int RESLOAD_SEB_BG = 0;
		private static int RESLOAD_SEB_COPY = 1;
		private static int RESLOAD_SEB_LOAD = 2;
		private static int RESLOAD_SEB_GAUGE = 3;
		private static int RESLOAD_SEB_GAUGE_BACK = 4;
		private static int STATE_BOOT = 0;
		private static int STATE_LOAD = 1;
		private static int STATE_ERROR = 2;
		private static int STATE_FINISH = 3;
		/// <summary>
		/// One row per state; each pair indexes AppData.softLabels_ for the left and right soft
		/// labels. There are six rows, more than the four states use.
		/// </summary>
		private static int[][] softLabels_ = new int[][] { new int[2], new int[2], new int[2], new int[2], new int[2], new int[2] };
		public static int cm_;
		internal bool sending_;
		private long oldUpdateTime_;
		/// <summary>
		/// Progress marker set throughout Run, shown in the error dialog and error log to show
		/// where boot stopped.
		/// </summary>
		public int errLine_;
		private InterstitialAd interstitial_;
		private long time1_;
		/// <summary>
		/// Static, so the instances created by ClassLoad are made only once per process.
		/// </summary>
		private static java.util.Vector classLoad_;
		public BootForm() : base(main.AppData.FORMID_BOOT) {
		}
		public override string ToString() {
			return "BootForm:" + state_;
		}
		public override bool Init() {
			base.Init();
			apdat_ = main.AppData.GetInstance();
			canvas_ = kairo.unity.ui.Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();
			// When LoadSystem returns false, InitApp creates the record store and a default system
			// save.
			if (!apdat_.LoadSystem()) {
				InitApp();
			}
			cm_ = main.Util.Random(101);
			system.KairoService ks = KairoService.GetInstance();
			// The service is only initialized here; Run calls Start on it later.
			ks.Init(100, "service1.example", "service2.example", apdat_.sysSave_.bins[2], 0, false);
			// Canvasにキーの状態を設定します
			canvas_.DecideKeyState();
			
			// Migration table, one row per entry as {titleID, labelID, recordID}. For {2,3,1},
			// record 1 is parsed as a Property, its first long is stored as text in strs[3] and
			// its first string in strs[2]. The whole loop is skipped while flag 4 is on.
			bool needNewSaveDataReload = false;
			int[][] newSaveData = new int[][] { new int[] { 2, 3, 1 } };
			for (int i = 0; i < newSaveData.Length; i++) {
				int[] n = newSaveData[i];
				int titleID = n[0];
				int labelID = n[1];
				int recordID = n[2];
				if (apdat_.FlagCheck(4)) {
					continue;
				}
				// A missing or unreadable record throws here and is swallowed, so boot goes on
				// without the migrated values.
				try {
					byte[] b = RecordStore.ReadRecord(0, recordID);
					Property p = new Property(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
					p.Load(b);
					apdat_.sysSave_.strs[labelID] = JString.ValueOf(p.lngs[0]);
					apdat_.sysSave_.strs[titleID] = p.strs[0];
					needNewSaveDataReload = true;
				} catch (Exception) {
				}
			}
			// The system save is written only when at least one record was copied.
			if (needNewSaveDataReload) {
				apdat_.SaveSystem();
			}
			canvas_.SetKeyRepeatInterval(10);
			canvas_.SetKeyDoubleInterval(4);
			resLoad_ = new ResourceManager();
			resLoad_.SetRecordNameBits(0);
			// Must happen before the thread starts, because Draw and LoadBox use resLoad_ as soon
			// as the state becomes LOAD.
			resLoad_.Load(Storage.Read(3, false, "load.dat"), 3);
			loop_ = 0;
			// Resetting the base time keeps the first Update from running a long catch-up.
			oldUpdateTime_ = JSystem.CurrentTimeMillis();
			bowWait_ = 0;
			canvas_.SetLinearFilterEnable(false);
			// Set before the thread starts, because Run checks for STATE_BOOT on entry.
			ChangeState(STATE_BOOT);
			error_ = null;
			regist_ = null;
			th_ = new JThread(this);
			th_.Start();
			apdat_.FlagOn(256);
			
			return true;
		}
		/// <summary>
		/// Runs once per frame: handles the error and finish states, then runs the fixed 50 ms
		/// steps.
		/// </summary>
		public override bool Update() {
			base.Update();
			
			//	シークレット
			if (canvas_.CheckKeyPulse(2)) {
				// Key pulse 2 toggles the debug display.
				Config.SHOW_DEBUG = !Config.SHOW_DEBUG;
			}
			frame_ = (frame_ + 1) % (WAIT * 4);
			// In the error state every path ends either by pushing SpForm with e_ (key bit 2048
			// held) or by removing all forms.
			if (state_ == STATE_ERROR) {
				if (dialog_ != null) {
					if ((canvas_.GetKeypadState() & 2048) != 0) {
						main.AppData.GetInstance().AddErrorLog("ｴﾗｰｺｰﾄﾞ:" + errLine_ + "\n");
						main.AppData.GetInstance().AddErrorLog("e:" + e_ + "\n");
						return formMan_.Push(new SpForm(e_));
					}
					return formMan_.RemoveAllForms();
				} else {
					string txt = error_ + "\nｴﾗｰｺｰﾄﾞ(" + errLine_ + ")";
					txt = StringUtil.Replace(txt, "<br>", "\n");
					// An Http error code of -1 shows dialog type 3, and a result of 4 opens the
					// site; any other code shows a plain type 0 dialog.
					if (kairo.unity.io.Http.GetErrorCode() == -1) {
						Dialog dialog = new Dialog(3, "ｴﾗｰ");
						dialog.SetText(txt);
						if (dialog.Show() == 4) {
							kairo.unity.ui.Canvas.OpenBrowser(Config.URL_SITE);
						}
					}
					else {
						Dialog dialog = new Dialog(0, "ｴﾗｰ");
						dialog.SetText(txt);
						dialog.Show();
						if ((canvas_.GetKeypadState() & 2048) != 0) {
							main.AppData.GetInstance().AddErrorLog("ｴﾗｰｺｰﾄﾞ:" + errLine_ + "\n");
							main.AppData.GetInstance().AddErrorLog("e:" + e_ + "\n");
							return formMan_.Push(new SpForm(e_));
						}
					}
					return formMan_.RemoveAllForms();
				}
			}
			if (state_ == STATE_FINISH) {
				apdat_.FlagOn(256);
				// The thread sets FINISH; the form switch happens here on the update side.
				formMan_.ChangeCurrentForm(apdat_.frmTitle_);
			}
			formMan_.SetTargetFps(120);
			// Fixed step: 130 ms elapsed gives n=2, the base moves on 100 ms and 30 ms carry over.
			// The cap of 20 is applied after the base has moved, so steps past 20 are dropped, not
			// kept.
			int n = (int) ((JSystem.CurrentTimeMillis() - oldUpdateTime_) / 50);
			oldUpdateTime_ += n * 50;
			if (n > 20) {
				n = 20;
			}
			for (int i = 0; i < n; i++) {
				_update();
			}
			return true;
		}
		/// <summary>
		/// One 50 ms logic step; it only advances the animation counters.
		/// </summary>
		public bool _update() {
			frame_ = (frame_ + 1) % (WAIT * 4);
			// The modulo keeps loop_ below int.MaxValue.
			loop_ = (loop_ + 1) % int.MaxValue;
			
			return true;
		}
		public override void Draw(Graphics g) {
			base.Draw(g);
			g.SetColor(0, 0, 0);
			g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
			// In BOOT nothing is drawn over the black fill. Drawing exceptions are swallowed so
			// that a failed sprite draw does not end the frame.
			try {
				if (state_ == STATE_BOOT) {
				} else if (state_ == STATE_LOAD) {
					string v = LT("ｱﾌﾟﾘ起動中");
					// Adds one dot for each WAIT step below frame_. With frame_=9, n takes the
					// values 4 and 8, so two dots are added; with frame_ at 15 at most three. No
					// dots while bowWait_ is nonzero.
					for (int n = WAIT; n < frame_ && bowWait_ == 0; n += WAIT) {
						v += ".";
					}
					LoadBox(g, v, loadCnt_, loadMax_);
				}
			}
			catch (Exception) {
			}
			// Overlay drawn in every state while sending_ is set.
			if (sending_) {
				g.SetColor(255, 255, 255);
				g.DrawString("送信中…", 120f, 120f, 2);
			}
			g.SetOrigin(0, 0);
		}
		public override bool Resume() {
			base.Resume();
			return true;
		}
		/// <summary>
		/// Releases the loading-screen sprites and any interstitial left over.
		/// </summary>
		public override bool Finish() {
			base.Finish();
			if (resLoad_ != null) {
				resLoad_.Dispose();
			}
			resLoad_ = null;
			if (interstitial_ != null) {
				interstitial_.Dispose();
			}
			interstitial_ = null;
			return true;
		}
		/// <summary>
		/// Tiles the background every 53 px. The logo, gauge and text are drawn only when this is
		/// the only form on the stack, so a pushed subform hides them.
		/// </summary>
		public void LoadBox(Graphics g, string str, int cnt, int num) {
			loop_ = (loop_ + 1) % int.MaxValue;
			int ys = 30;
			g.SetColor(Graphics.GetColorOfRGB(208, 217, 240));
			g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
			for (int x = 0; x < view_.GetGameWidth(); x += 53) {
				resLoad_.DrawSeb(g, x, 0, RESLOAD_SEB_BG);
			}
			if ((formMan_.GetFormsNum()) == 1) {
				ys = 30;
				if (bowWait_ > 0) {
					resLoad_.DrawSeb(g, (view_.GetGameWidth() / 2), ((view_.GetGameHeight() / 2) - ys), RESLOAD_SEB_LOAD, 2);
				} else {
					// The load sprite alternates frames 0 and 1 every 11 loop_ ticks, and LoadBox
					// itself advances loop_ on each draw.
					resLoad_.DrawSeb(g, (view_.GetGameWidth() / 2), ((view_.GetGameHeight() / 2) - ys), RESLOAD_SEB_LOAD, ((loop_ / 11) % 2));
				}
				ys = 25;
				resLoad_.DrawSeb(g, (view_.GetGameWidth() / 2), ((view_.GetGameHeight() / 2) + ys), RESLOAD_SEB_GAUGE_BACK, 0);
				// Gauge in per-mille: loadCnt_=6 and loadMax_=13 gives 6000/13 = 461, clamped to
				// 1000. Run sets loadMax_ to a nonzero value before the state becomes LOAD.
				apdat_.DrawSeb(g, (view_.GetGameWidth() / 2), ((view_.GetGameHeight() / 2) + ys), resLoad_.seb[RESLOAD_SEB_GAUGE], resLoad_.img, 0, main.AppData.ClampMax((((loadCnt_ * 1000) / loadMax_)), 1000), 1000);
				ys = 55;
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawStringBold(str, 90, (view_.GetGameHeight() / 2) + ys, Graphics.GetColorOfRGB(169, 128, 84), 1);
			}
			resLoad_.DrawSeb(g, (view_.GetGameWidth() / 2), (view_.GetGameHeight() - 30), RESLOAD_SEB_COPY, 0);
		}
		/// <summary>
		/// Also resets frame_, so the dot animation restarts in each new state.
		/// </summary>
		private void ChangeState(int state) {
			int[] labels = softLabels_[state];
			base.SetSoftLabel(main.AppData.softLabels_[labels[0]], main.AppData.softLabels_[labels[1]], null, null);
			state_ = state;
			frame_ = 0;
		}
		/// <summary>
		/// First-run setup: record 0 gets 4096, then the space left after the record info is split
		/// into four equal records. With num=40003, each gets 10000 and the 3 bytes left over are
		/// not allocated.
		/// </summary>
		private void InitApp() {
			RecordStore.CreateRecordStore();
			RecordStore recordStore = null;
			try {
				recordStore = RecordStore.OpenRecordStore(0);
				recordStore.AddRecord(4096);
                int num = recordStore.GetSizeAvailable() - RecordStore.GetRecordInfoSize();
				//保存領域  セーブデータ領域
				if (Config.PRINT) {
					// For num=5000 this prints 4 and 904*100/1024 = 88, that is "4.88kb".
					Log.Info("セーブデータ領域:" + num + "byte (" + (num / 1024) + "." + (num % 1024 * 100 / 1024) + "kb)");
				}
				recordStore.AddRecord(num / 4);
				recordStore.AddRecord(num / 4);
				recordStore.AddRecord(num / 4);
				recordStore.AddRecord(num / 4);
			}
			finally {
				if (recordStore != null) {
					recordStore.CloseRecordStore();
				}
				recordStore = null;
			}
			// The default system save is written only after all records exist.
			apdat_.InitSystemSaveData();
			apdat_.SaveSystem();
		}
		/// <summary>
		/// Thread body. Each stage that fails records e_ and error_, switches to ERROR and returns,
		/// and Update then shows the dialog.
		/// </summary>
		public void Run() {
			// A provisional total until Load sets the real one.
			loadMax_ = 4 + 2;
			loadCnt_ = 0;
			ClassLoad();
			try {
				if (state_ == STATE_BOOT) {
					try {
						errLine_ = 5;
						// Saves older than version 100 count as resource version 0. With a
						// resource version of 105, 0/100 differs from 105/100, so the save is
						// written and a full re-download (true) is requested; a matching major
						// version requests the lighter one (false).
						if (apdat_.sysSave_.ints[AppData.SYSSAVEI_VER] < 100) {
							// 表の最初(100)より前のバージョンはリソースのバージョンが分からないので0(全て取得し直す)
							int oldVersion = 0;
							int resourceVersion = AppData.APPLI_VERSION_RESOURCE[0];
							// バージョンが違えば取得しに行く
							if (oldVersion != resourceVersion) {
								// メジャーバージョンが違う
								if (oldVersion / 100 != resourceVersion / 100) {
									apdat_.SaveSystem();
									// リソースファイルを再取得します。
									apdat_.ResourceReDownload(true);
								}
								else {
									// リソースファイルを再取得します。
									apdat_.ResourceReDownload(false);
								}
							}
							// バージョン設定
							apdat_.sysSave_.ints[AppData.SYSSAVEI_VER] = 100;
							apdat_.SaveSystem();
						}
						
						
						errLine_ = 6;
						// Counted down on every boot and read in the LOAD stage to decide
						// n_pop_type.
						apdat_.sysSave_.ints[AppData.SYSSAVEI_REGIST_WAIT]--;
						apdat_.SaveSystem();
						errLine_ = 7;
						errLine_ = 8;
						// The first boot only turns flag 2 on; each later boot increments lngs[7],
						// wrapping at int.MaxValue.
						if (!apdat_.FlagCheck(2)) {
							apdat_.FlagOn(2);
						}
						else {
							apdat_.sysSave_.lngs[7] = (apdat_.sysSave_.lngs[7] + 1) % int.MaxValue;
						}
						errLine_ = 9;
						ChangeState(STATE_LOAD);
						errLine_ = 10;
					}
					catch (Exception e) {
						if (Config.PRINT) {
							Log.Info(e);
						}
						e_ = e;
						error_ = "読み込みに失敗しました。";
						ChangeState(STATE_ERROR);
						return;
					}
				}
				errLine_ = 14;
				if (state_ == STATE_LOAD) {
					try {
						errLine_ = 19;
						// Becomes 1 when registration is enabled and the wait count minus one is
						// at most 0. Load(n_pop_type + 1) then sets loadMax_ to 12 or 13.
						int n_pop_type= 0;
						{
							int n_pop_type0= apdat_.sysSave_.ints[AppData.SYSSAVEI_REGIST_WAIT] - 1;
							if (Config.REGIST_ENABLE && (n_pop_type0 <= 0)) {
								n_pop_type= 1;
							}
							errLine_ = 20;
						}
						{
							if ((apdat_.sysSave_.ints[AppData.SYSSAVEI_INTERSTITIAL] != 0) && main.Util.Random(2) != 0) {
								
							}
							// The ad starts loading before the resources and is shown only after
							// the service has started.
							interstitial_ = new InterstitialAd();
							interstitial_.SetAdUnitId("YOUR_AD_UNIT_ID");
							interstitial_.Load();
							Load(n_pop_type + 1);
							loadCnt_++;
							errLine_ = 21;
						}
					}
					catch (Exception e) {
						if (Config.PRINT) {
							Log.Info(e);
						}
						e_ = e;
						Log.Info("" + e_);
						// ロード失敗
						error_ = "読み込みに失敗しました。";
						// リソースの再取得
						try {
							// After a load failure a resource re-download is requested; if that
							// also fails it is only logged, and the error state is entered either
							// way.
							apdat_.ResourceReDownload();
						}
						catch (Exception e2) {
							if (Config.PRINT) {
								Log.Info(e2);
							}
						}
						ChangeState(STATE_ERROR);
						return;
					}
				}
				// ゲーム契約画面表示
				if (apdat_.sysSave_.ints[AppData.SYSSAVEI_AGREE_KIYAKU] == 0) {
					// Agreement subform 11. The thread polls every 10 ms until this form is active
					// again, meaning the subform has closed.
					Push(new SubForm(11));
					while (!Active()) {
						try {
							JThread.Sleep(10);
						}
						catch (Exception) {
						}
					}
				}
				errLine_ = 22;
				try {
					KairoService ks = KairoService.GetInstance();
					ks.Start();
					// If no forms remain after the service starts, Run returns without reaching
					// FINISH.
					if (formMan_.GetFormsNum() == 0) {
						return;
					}
					errLine_ = 26;
				}
				catch (Exception e) {
					if (Config.PRINT) {
						Log.Info(e);
					}
					e_ = e;
					error_ = kairo.unity.io.Http.GetErrorText();
					ChangeState(STATE_ERROR);
					return;
				}
				errLine_ = 27;
				// A successful show stores 1 in SYSSAVEI_INTERSTITIAL and saves it. Failures are
				// ignored, and the ad is disposed on every path.
				if (interstitial_ != null) {
					try {
						interstitial_.Show();
						{
							apdat_.sysSave_.ints[AppData.SYSSAVEI_INTERSTITIAL] = 1;
							apdat_.SaveSystem();
						}
					}
					catch (Exception) {
					} finally {
						if (interstitial_ != null) {
							interstitial_.Dispose();
						}
						interstitial_ = null;
					}
				}
				try {
					// 15 steps of 50 ms, about 750 ms, before finishing; key pulse 1048576 cuts
					// this short.
					bowWait_ = 15;
					bowFrame_ = 0;
				}
				catch (Exception) {
					bowWait_ = 0;
				}
				while (bowWait_ > 0) {
					try {
						JThread.Sleep(50);
					}
					catch (System.Threading.ThreadAbortException) {
					}
					bowWait_--;
					bowFrame_++;
					if (canvas_.CheckKeyPulse(1048576)) {
						bowWait_ = 0;
					}
				}
				errLine_ = 29;
				ChangeState(STATE_FINISH);
				errLine_ = 30;
			}
			finally {
				// Cleared on every exit from Run, including the early returns.
				th_ = null;
			}
		}
		/// <summary>
		/// Each ResourceManager in AppData is replaced, with the old one disposed first, and read
		/// from record store 1. loadCnt_ reaches 16 by the end while loadMax_ is 12 or 13, so the
		/// gauge hits its clamp before loading ends.
		/// </summary>
		public void Load(int loadMaxPlus) {
			JarInflater jar = null;
			loadMax_ = 11 + loadMaxPlus;
			loadCnt_ = 0;
			if (apdat_.resChara_ != null) {
				apdat_.resChara_.Dispose();
			}
			apdat_.resChara_ = new ResourceManager();
			apdat_.resChara_.SetRecordNameBits(0);
			apdat_.resChara_.Load(RecordStore.ReadRecord(1, 1), 3);
			loadCnt_++;
			if (apdat_.resEnemy_ != null) {
				apdat_.resEnemy_.Dispose();
			}
			apdat_.resEnemy_ = new ResourceManager();
			apdat_.resEnemy_.SetRecordNameBits(0);
			apdat_.resEnemy_.Load(RecordStore.ReadRecord(1, 3), 3);
			loadCnt_++;
			if (apdat_.resCom_ != null) {
				apdat_.resCom_.Dispose();
			}
			apdat_.resCom_ = new ResourceManager();
			apdat_.resCom_.SetRecordNameBits(0);
			apdat_.resCom_.Load(RecordStore.ReadRecord(1, 2), 3);
			loadCnt_++;
			if (apdat_.resResident_ != null) {
				apdat_.resResident_.Dispose();
			}
			apdat_.resResident_ = new ResourceManager();
			apdat_.resResident_.SetRecordNameBits(0);
			apdat_.resResident_.Load(RecordStore.ReadRecord(1, 8), 3);
			loadCnt_++;
			if (apdat_.resEquipment_ != null) {
				apdat_.resEquipment_.Dispose();
			}
			apdat_.resEquipment_ = new ResourceManager();
			apdat_.resEquipment_.SetRecordNameBits(0);
			apdat_.resEquipment_.Load(RecordStore.ReadRecord(1, 4), 3);
			loadCnt_++;
			if (apdat_.resSound_ != null) {
				apdat_.resSound_.Dispose();
			}
			apdat_.resSound_ = null;
			apdat_.resSound_ = new ResourceManager();
			apdat_.resSound_.SetRecordNameBits(0);
			apdat_.resSound_.Load(AppData.RSFILENAMESS[1][15], 3);
            // Sound indices listed in AppData.BGM become type 0 and loop forever (-1); all others
            // become type 1.
            for (int i = 0; i < apdat_.resSound_.sound.Length; i++) {
				int n = main.Util.Search(AppData.BGM, i);
				if (n == -1) {
					apdat_.resSound_.sound[i].SetSoundType(1);
				}
				else {
					apdat_.resSound_.sound[i].SetSoundType(0);
					apdat_.resSound_.sound[i].SetLoop(-1);
				}
			}
			loadCnt_++;
			byte[] fd = RecordStore.ReadRecord(1, 17);
			loadCnt_++;
			RecordStore.SetListener(new RecordStoreResume());
			jar = null;
			try {
				// Record 17 is an archive. Its text files hold entries separated by "|", and each
				// stream is closed in its own finally block.
				jar = new JarInflater(fd);
				{
					string[] data;
	
					java.io.InputStream s = null;
					try {
						s = jar.GetInputStream("manual.txt");
						byte[] datas = StreamUtil.Read(s);
						apdat_.manualTexts_ = StringUtil.Split(JString.New(datas), "|");
					} finally {
						if (s != null) {
							s.Close();
						}
						s = null;
					}
					loadCnt_++;
					{
						try {
							s = jar.GetInputStream("talk.txt");
							byte[] datas = StreamUtil.Read(s);
							main.AppData.talks_ = StringUtil.Split(JString.New(datas), "|");
						} finally {
							if (s != null) {
								s.Close();
							}
							s = null;
						}
					}
					{
						try {
							s = jar.GetInputStream("evtmsgs.txt");
							byte[] datas = StreamUtil.Read(s);
							apdat_.eventMsgs_ = StringUtil.Split(JString.New(datas), "|");
						} finally {
							if (s != null) {
								s.Close();
							}
							s = null;
						}
					}
					loadCnt_++;
					{
						try {
							s = jar.GetInputStream("strtbl.txt");
							byte[] datas = StreamUtil.Read(s);
							global::data.EventData.LoadStringTable(JString.New(datas));
						} finally {
							if (s != null) {
								s.Close();
							}
							s = null;
						}
					}
					loadCnt_++;
					// Each table file becomes one object per line and is then passed to
					// AdjustDataList with its own kind code (0 to 5). The result is cast back to
					// the typed array.
					data = StringUtil.LoadStringArray(jar, "events.txt");
					apdat_.eventData_ = new global::data.EventData[data.Length];
					for (int i = 0; i < data.Length; i++) {
						apdat_.eventData_[i] = new global::data.EventData(data[i]);
					}
					apdat_.eventData_ = (global::data.EventData[]) apdat_.AdjustDataList(apdat_.eventData_, 1);
					loadCnt_++;
					data = StringUtil.LoadStringArray(jar, "charas.txt");
					apdat_.characterSource_ = data;
					apdat_.characters_ = new global::data.Character[data.Length];
					for (int i = 0; i < data.Length; i++) {
						apdat_.characters_[i] = new global::data.Character(i, data[i]);
					}
					apdat_.characters_ = (global::data.Character[]) apdat_.AdjustDataList(apdat_.characters_, 0);
					loadCnt_++;
					data = StringUtil.LoadStringArray(jar, "areas.txt");
					apdat_.areaData_ = new global::data.AreaData[data.Length];
					for (int i = 0; i < apdat_.areaData_.Length; i++) {
						apdat_.areaData_[i] = new global::data.AreaData(i, data[i]);
					}
					apdat_.areaData_ = (global::data.AreaData[]) apdat_.AdjustDataList(apdat_.areaData_, 2);
					loadCnt_++;
					data = StringUtil.LoadStringArray(jar, "items.txt");
					apdat_.itemData_ = new global::data.ItemData[data.Length];
					for (int i = 0; i < apdat_.itemData_.Length; i++) {
						apdat_.itemData_[i] = new global::data.ItemData(i, data[i]);
					}
					apdat_.itemData_ = (global::data.ItemData[]) apdat_.AdjustDataList(apdat_.itemData_, 3);
					loadCnt_++;
					data = StringUtil.LoadStringArray(jar, "equipment.txt");
					apdat_.equipmentData_ = new global::data.EquipmentData[data.Length];
					for (int i = 0; i < apdat_.equipmentData_.Length; i++) {
						apdat_.equipmentData_[i] = new global::data.EquipmentData(i, data[i]);
					}
					apdat_.equipmentData_ = (global::data.EquipmentData[]) apdat_.AdjustDataList(apdat_.equipmentData_, 5);
					loadCnt_++;
					data = StringUtil.LoadStringArray(jar, "quest.txt");
					apdat_.questData_ = new global::data.QuestData[data.Length];
					for (int i = 0; i < apdat_.questData_.Length; i++) {
						apdat_.questData_[i] = new global::data.QuestData(i, data[i]);
					}
					apdat_.questData_ = (global::data.QuestData[]) apdat_.AdjustDataList(apdat_.questData_, 4);
					loadCnt_++;
				}
			}
			catch (Exception e) {
				if (kairo.common.cfg.Config.PRINT) {
					Log.Info("読み込み=" + loadCnt_);
				}
				throw e;
			}
			finally {
				if (jar != null) {
					jar.Close();
				}
				jar = null;
			}
			// Empty per-character byte tables are sized to one byte per loaded character.
			if (apdat_.sysSave_.bins[0].Length == 0) {
				apdat_.sysSave_.bins[0] = new byte[apdat_.characters_.Length];
			}
			if (apdat_.sysSave_.bins[1].Length == 0) {
				apdat_.sysSave_.bins[1] = new byte[apdat_.characters_.Length];
			}
			if (kairo.common.cfg.Config.PRINT) {
				Log.Info("読み込み=" + loadCnt_ + "/" + loadMax_);
			}
		}
		/// <summary>
		/// Creates one instance of each listed type, once per process, and keeps them in the static
		/// vector.
		/// </summary>
		private void ClassLoad() {
			if (classLoad_ == null) {
				classLoad_ = new java.util.Vector();
				classLoad_.AddElement(new SubForm());
				classLoad_.AddElement(new global::game.Human());
				classLoad_.AddElement(new global::panel.MainPanel());
				classLoad_.AddElement(new global::data.Character(0));
				classLoad_.AddElement(new TextLayout());
			}
		}
		private static string[] CM_URL = new string[] { "market://details?id=com.example.app1&referrer=utm_source%3Dappli%26utm_medium%3Dhouse_ad%26utm_content%3Dschool1_ja_title%26utm_campaign%3Dbanner", "market://details?id=com.example.app2&referrer=utm_source%3Dappli%26utm_medium%3Dhouse_ad%26utm_content%3Dschool1_ja_title%26utm_campaign%3Dbanner", "market://details?id=com.example.app3&referrer=utm_source%3Dappli%26utm_medium%3Dhouse_ad%26utm_content%3Dschool1_ja_title%26utm_campaign%3Dbanner", "market://details?id=com.example.app4&referrer=utm_source%3Dappli%26utm_medium%3Dhouse_ad%26utm_content%3Dschool1_ja_title%26utm_campaign%3Dbanner", "market://details?id=com.example.app5&referrer=utm_source%3Dappli%26utm_medium%3Dhouse_ad%26utm_content%3Dschool1_ja_title%26utm_campaign%3Dbanner", "market://details?id=com.example.app6&referrer=utm_source%3Dappli%26utm_medium%3Dhouse_ad%26utm_content%3Dschool1_ja_title%26utm_campaign%3Dbanner" };
		public override int GetHashCode() {
            return base.GetHashCode();
        }
	}
}
