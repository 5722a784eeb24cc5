/*
 * Runs the billing restore flow on a background thread while drawing a connecting indicator. Once
 * it finishes, the form pushes the optional next form and any returned message, then removes
 * itself.
 */
using java.lang;
using kairo.unity.form;
using kairo.unity.ui;
using main;
using form;
using system.billing.ui;

namespace system.form
{
    public class RestoreForm : MyFormBase
    {
        public const int FORMID_RESTORE = 906;

        FormBase next_;
        string message_;

        public RestoreForm(FormBase next = null) : base(FORMID_RESTORE)
        {
            next_ = next;
        }

        public override string ToString()
        {
            return "RestoreForm";
        }

        public override bool Init()
        {
            base.Init();

            SetSoftLabel(string.Empty, string.Empty);

            // -1 marks the restore as still running; Draw and Update both check it, and the worker
            // sets 1 for success or 0 otherwise.
            result_ = -1;

            new JThread(() =>
            {

                BillingManager bm = BillingManager.GetInstance();
                // message_ is filled through the out parameter before result_ is assigned, so
                // Update has the message by the time it sees a result.
                result_ = bm.CallRestoreFlow(out message_) ? 1 : 0;
            }).Start();

            return true;
        }

        public override void Draw(Graphics g)
        {
            base.Draw(g);

            if (result_ == -1)
            {
                ConnectForm.DrawConnect(g);
            }
        }

        public override bool Update()
        {
            base.Update();

            if (result_ != -1)
            {

                // next_ is pushed before the message and Pop then removes this form; a null next_
                // pushes nothing.
                if (next_ != null)
                {
                    Push(next_);
                }

                if (message_ != null)
                {
                    Push(message_);
                }

                return Pop();
            }
            return true;
        }

        public override bool CheckMainWindow()
        {
            return false;
        }
    }
}
