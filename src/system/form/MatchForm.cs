/*
 * Fetches other players' records from the online service on a background thread: either a weighted
 * random pick of searched players or the ranking lists, plus a download request for one chosen
 * player. Init starts the job for the form's type through ThreadStart. Run logs in if needed,
 * sends any pending static upload_ first, then runs the job and turns the server records into
 * UserRecord objects kept in userList_ or rankList_. The worker writes threadState_ and error_,
 * and the UI side reads threadState_ in SetSoftlabel.
 */
using System;
using java.lang;
using kairo.common;
using kairo.common.cfg;
using kairo.unity.form;
using kairo.unity.io;
using kairo.unity.sound;
using kairo.unity.system;
using kairo.unity.ui;
using kairo.unity.util;
using java.util;
using form;

namespace system.form
{
    public class MatchForm : global::form.MyFormBase, JRunnable
    {
        public static int FORMID_MATCH = 904;

        public static int TYPE_MATCHING = 0;
        public static int TYPE_RANKING = 1;

        /// <summary>
        /// One row per form type, indexed by type_: the soft-label indexes for the left and right
        /// keys, then the vertical offset Draw adds when the quest form is at index 0.
        /// </summary>
        static int[][] configData_ = {
			new int[]{0, 3, 13},
			new int[]{0, 3, 13},
		};

        /// <summary>
        /// Starts empty and is replaced as a whole only after a matching job has filled every
        /// entry, so it is never seen half built.
        /// </summary>
        UserRecord[] userList_ = new UserRecord[0];
        /// <summary>
        /// Upper bound on how many players one matching job picks; fewer are kept when the search
        /// yields fewer eligible records.
        /// </summary>
        internal int USER_MAX = 3;

        internal int TOPRANK_MAX = 7;
        /// <summary>
        /// Two rows that start empty; Run replaces each row the ranking call returns.
        /// </summary>
        UserRecord[][] rankList_ = JTool.MakeArray<UserRecord[][]>(new int[] { 2, 0 });

        public int type_;
        public bool untilActiveHide_;
        int select_;

        int command_, x_, y_;

        /// <summary>
        /// Target of a download job; it must be set before ThreadStart(THTYPE_DOWNLOAD), otherwise
        /// reading its fields throws and Run ends in FAILURE.
        /// </summary>
        UserRecord dlUser_;
        int threadType_;
        int threadState_;

        string error_;
        JThread th_;
        /// <summary>
        /// Static, so data set here is sent by the next Run of any MatchForm instance and then
        /// cleared.
        /// </summary>
        static byte[] upload_;

        #region 
        public MatchForm() : base(FORMID_MATCH) {

            untilActiveHide_ = true;

        }

        public MatchForm(int type)
            : base(FORMID_MATCH) {

            this.type_ = type;
            this.select_ = 0;

            this.untilActiveHide_ = true;
        }

        public override string ToString()
        {
            return "MatchForm:" + type_;
        }
        #endregion

        public override bool Init()
        {
            base.Init();

            // Any other type starts no job and leaves threadState_ at NONE.
            if (type_ == TYPE_MATCHING)
            {
                ThreadStart(THTYPE_MATCHING);
            }
            else if (type_ == TYPE_RANKING)
            {
                ThreadStart(THTYPE_RANKING);
            }

            SetSoftlabel();
            return true;
        }

        /// <summary>
        /// Job kinds stored in threadType_ and tested in Run; Init never starts DOWNLOAD.
        /// </summary>
        static int THTYPE_MATCHING = 0;
        static int THTYPE_RANKING = 1;
        static int THTYPE_DOWNLOAD = 2;

        /// <summary>
        /// ThreadStart moves threadState_ from NONE to RUN, and Run ends it at SUCCESS or FAILURE;
        /// within this class it is never set back to NONE.
        /// </summary>
        static int THSTATE_NONE = 0;
        static int THSTATE_RUN = 1;
        static int THSTATE_SUCCESS = 2;
        static int THSTATE_FAILURE = 3;

        #region 描画
        public override void Draw(Graphics g) {
            base.Draw(g);

            int x = x_, y = y_;

            // With the quest form at form index 0, content moves down by the type's third config
            // value, which is 13 for both types.
            if (formMan_.GetForm(0) == apdat_.frmQuest_) {
                y += configData_[type_][2];
            }

            // Centres the 240-pixel layout on a larger game area; for example, 480x320 gives x +=
            // 120 and y += 40.
            if (view_.GetGameWidth() > 240 || view_.GetGameHeight() > 240) {
                x += (view_.GetGameWidth() - 240) / 2;
                y += (view_.GetGameHeight() - 240) / 2;
            }

            // The origin is reset in finally, so an exception inside _draw does not leave later
            // drawing shifted.
            g.SetOrigin(x, y);
            try {

                _draw(g);


            } catch (Exception ) {

            } finally {
                g.SetOrigin(0, 0);
            }
        }

        void _draw(Graphics g){

        }
        #endregion

        public override bool Finish()
        {
            base.Finish();

            return true;
        }

        public override bool Resume()
        {
            base.Resume();

            return true;
        }

        public override bool Update()
        {
            base.Update();

            bool re = _update();
            SetSoftlabel();

            return re;
        }

        bool _update()
        {
            return true;
        }

        public override int[] DrawCommand(Graphics g, string str, int x, int y,
            int anchor, bool active, int margin, bool cursor)
        {

            return apdat_.DrawCommand(g, str, x, y,
                anchor, active, margin, cursor, this, loopCounter_);
        }

        public override int GetTouchValue(int type, int index)
        {
            // Keeps only the upper 16 bits, so every index of one touch control kind falls into
            // the same case; for example, 0x00030005 and 0x00030000 both become 0x00030000.
            type = (int)(type & 0xffff0000);

            switch (type)
            {
                case (int)touch.Helper.ID.SELECTER:
                    return select_;
                case (int)touch.Helper.ID.COMMAND:
                    return command_;

                default:
                    return base.GetTouchValue(type, index);
            }
        }

        public override void SetTouchValue(int type, int value)
        {
            // Uses the same masking as GetTouchValue, so reads and writes match the same case.
            type = (int)(type & 0xffff0000);

            switch (type)
            {
                case (int)touch.Helper.ID.SELECTER:
                    select_ = value;
                    break;

                case (int)touch.Helper.ID.COMMAND:
                    command_ = value;
                    break;

                default:
                    base.SetTouchValue(type, value);
                    break;
            }
        }

        public override bool CheckMainWindow()
        {
            return false;
        }


        //メニューを生成する
        public void SetSoftlabel(){
            // Label indexes come from the type's config row, but both drop to 0 once a job has
            // started; Init starts the job before calling this, so both known types show label 0
            // on both keys from the start.
            int l = configData_[type_][0], r = configData_[type_][1];
            if (threadState_ != THSTATE_NONE)
            {
                l = r = 0;
            }
            SetSoftLabel(main.AppData.softLabels_[l], main.AppData.softLabels_[r]);
        }

        #region
        /// <summary>
        /// Matching fills innName_, country_, name_, visitor_, image_ and the four values parsed
        /// from s1, while ranking fills only rank_, visitor_, name_ and innName_.
        /// </summary>
        private class UserRecord
        {
            public int rank_;
            public int friendId_, number_, visitor_;
            public string innName_;
            public int year_, month_, week_;
            public long money_;
            public string country_, name_;
            public Image image_;
        }

        public void ThreadStart(int type)
        {
            // The state is set to RUN before the thread starts, so it reads as running from this
            // call on, and error_ drops the previous job's text.
            threadType_ = type;
            threadState_ = THSTATE_RUN;
            error_ = null;

            th_ = new JThread(this);

            th_.Start();
        }

        public void Run()
        {
            try
            {
                var serv = KairoService.GetInstance();
                // Logs in only when the service reports no session, before any request is sent.
                if (!serv.IsLogin())
                {
                    serv.ConnectLogin(true);
                }

                //アップロード
                if (upload_ != null)
                {
                    // The pending upload goes out before the job and includes the record at 1 +
                    // currentSaveSlot_. upload_ is cleared only after the request returns, so a
                    // send that throws keeps it for the next Run.
                    var data = new GameDataRecord(0, true);

                    data.Add("s0", apdat_.save_.strs[0]);
                    data.Add("s1", apdat_.save_.lngs[0]);
                    data.Add("d0", upload_);
                    data.Add("d1", RecordStore.ReadRecord(0, 1 + main.AppData.currentSaveSlot_));
                    data.Add("is_alive", 1L);

                    serv.ConnectGameData(data);
                    upload_ = null;
                }

                if (threadType_ == THTYPE_MATCHING)
                {
                    int[] weights;
                    GameDataRecord[] records;
                    {
                        //マッチング
                        var fields = "friendid, number, s0";
                        // The search is limited to this game's PID with ban=0, is_alive=1 and
                        // reg_friend=1.
                        var where = "pid=" + Config.PID + ", ban=0, is_alive=1, reg_friend=1";

                        records = serv.ConnectGameDataSearch(fields, where, null, "s0", apdat_.save_.lngs[0], apdat_.save_.lngs[0], apdat_.save_.lngs[0], "50,50", 2);
                        var myFriendId = java.lang.JInteger.ParseInt(serv.GetFriendId());
                        weights = new int[records.Length];
                        // Every returned record gets weight 100 except the player's own, which
                        // keeps 0 and so can never be drawn.
                        for (int i = 0; i < records.Length; i++)
                        {
                            var friendId = records[i].GetFriendId();
                            if (friendId == myFriendId)
                            {
                                continue;
                            }
                            weights[i] = 100;
                        }

                    }
                    {

                        // Draws up to USER_MAX records without repeats by weighted random choice
                        // over the weights still left.
                        Vector selected = new Vector();
                        for (int i = 0; i < USER_MAX; ++i)
                        {
                            // This is the total of the remaining weights; when it is 0, no record
                            // is left and picking stops early.
                            int max = 0;
                            for (int j = 0; j < weights.Length; j++)
                            {
                                max += weights[j];
                            }

                            //ないのでおわり
                            if (max <= 0)
                            {
                                break;
                            }

                            // n is matched to the first record whose running weight sum exceeds
                            // it, and that weight is zeroed so the record cannot be picked again.
                            // For example, weights {100, 0, 100, 100} total 300, and n = 150
                            // passes the sums 100 and 100, then stops at 200 and picks index 2.
                            int n = main.Util.Random(max);
                            max = 0;
                            for (int j = 0; j < weights.Length; j++)
                            {
                                max += weights[j];
                                if (n < max)
                                {
                                    selected.AddElement(records[j]);
                                    weights[j] = 0;
                                    break;
                                }
                            }
                        }

                        // Builds one request per picked record, keyed by friend id and number and
                        // naming the fields to fetch.
                        GameDataRecord[] select_data = new GameDataRecord[selected.Size()];
                        for (int i = 0; i < select_data.Length; ++i)
                        {
                            var s = (GameDataRecord)selected.ElementAt(i);
                            var data = new GameDataRecord(s.GetFriendId(), s.GetNumber(), true);

                            data.Add("v1");
                            data.Add("s0");
                            data.Add("s1");
                            data.Add("d0");
                            data.Add("country");
                            data.Add("t_user.name");

                            select_data[i] = data;
                        }

                        // The full records come back in a single call and replace the request
                        // array.
                        select_data = serv.ConnectGameData(select_data);

                        UserRecord[] users = new UserRecord[select_data.Length];
                        for (int i = 0; i < users.Length; ++i)
                        {
                            GameDataRecord gdr = select_data[i];
                            UserRecord ur = new UserRecord();
                            ur.friendId_ = gdr.GetFriendId();
                            ur.number_ = gdr.GetNumber();
                            ur.visitor_ = (int)gdr.GetValue("v1");
                            ur.innName_ = gdr.GetString("s0");
                            ur.country_ = gdr.GetString("country");
                            ur.name_ = gdr.GetString("t_user.name");

                            ur.image_ = Image.Load(gdr.GetData("d0"), Image.Format.UNKNOWN, Image.Filter.UNKNOWN);
                            // s1 must hold at least four comma-separated parts, read as year,
                            // month, week and money; with fewer parts, indexing throws and the
                            // whole job ends in FAILURE.
                            string[] r = StringUtil.Split(gdr.GetString("s1"), ",");
                            ur.year_ = JInteger.ParseInt(r[0]);
                            ur.month_ = JInteger.ParseInt(r[1]);
                            ur.week_ = JInteger.ParseInt(r[2]);
                            ur.money_ = JLong.ParseLong(r[3]);
                            users[i] = ur;
                        }

                        userList_ = users;
                    }

                }
                else if (threadType_ == THTYPE_RANKING)
                {
                    //ランキング取得
                    var fields = "friendid, number, v0, t_user.name, s0";
                    // Ranking searches the same PID with ban=0 and is_alive=1, ordered by v0, and
                    // passes TOPRANK_MAX as text.
                    var where = "pid=" + Config.PID + ", ban=0, is_alive=1";

                    GameDataRecord[][] src = serv.ConnectGameDataRanking(serv.GetFriendId(), fields, where, "v0", JString.ValueOf(TOPRANK_MAX), true, null);

                    for (int i = 0; i < src.Length; ++i)
                    {
                        // Each list the server returns becomes one row of rankList_.
                        rankList_[i] = new UserRecord[src[i].Length];
                        for (int j = 0; j < rankList_[i].Length; ++j)
                        {
                            var _src = src[i][j];

                            var des = rankList_[i][j] = new UserRecord();
                            des.friendId_ = _src.GetFriendId();
                            des.number_ = _src.GetNumber();
                            des.visitor_ = (int)_src.GetValue("v0");
                            des.name_ = _src.GetString("t_user.name");
                            des.innName_ = _src.GetString("s0");
                            // The rank comes from the record's _rank value, and a missing user
                            // name is shown as "--".
                            des.rank_ = (int)_src.GetValue("_rank");
                            if (des.name_ == null)
                            {
                                des.name_ = "--";
                            }
                        }
                    }
                }
                else if (threadType_ == THTYPE_DOWNLOAD)
                {

                    // Requests dlUser_'s record, asking for d1 and v1 and sending the expression
                    // "v1+1" for v1.
                    var data = new GameDataRecord(dlUser_.friendId_, dlUser_.number_, true);

                    data.Add("v1", "v1+1");
                    data.Add("d1");
                    data.Add("v1");

                    data = serv.ConnectGameData(data);

                    var gd = data.GetData("d1");
                }

                // SUCCESS is set only after the job's results have been stored in userList_ or
                // rankList_.
                threadState_ = THSTATE_SUCCESS;
            }
            catch (Exception e)
            {

                // Any exception, including a parse error, ends the job as FAILURE, with the HTTP
                // layer's latest error text in error_.
                error_ = Http.PopErrorText();

                threadState_ = THSTATE_FAILURE;
            }
            finally
            {
                // th_ is cleared on success and on failure alike.
                th_ = null;
            }
        }
        #endregion

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
