/*
 * Shows a text-entry panel for one input and reports the outcome through public fields.
 * MakeKeyboardForm stores the id, title, starting text and length limit, and Init clears the soft
 * labels. The first Update builds a MainPanel from the stored values, fills resultText_ and
 * isChange_, and returns Pop() on every path, so callers read those fields once the form has been
 * popped.
 */
using panel;

namespace system.form
{
    public class KeyboardForm : global::form.MyFormBase
    {
        public static int FORMID_KEYBOARD = 910;

        public int frame_;
        public int inputID_;

        string title_, text_;
        int maxLength_;

        public string resultText_;
        public bool isChange_;

        public KeyboardForm() : base(FORMID_KEYBOARD){
            // -1 marks a form built directly rather than through MakeKeyboardForm, which is the
            // only place that sets a real id.
            inputID_ = -1;
            resultText_ = null;
            isChange_ = false;
        }

        public override string ToString()
        {
            return "KeyboardForm";
        }

        public static KeyboardForm MakeKeyboardForm(int inputID, string title, string text, int maxLength){
            KeyboardForm frm = new KeyboardForm();
            frm.inputID_ = inputID;
            frm.title_ = title;
            frm.text_ = text;
            frm.maxLength_ = maxLength;

            return frm;
        }

        public override bool Init()
        {
            base.Init();
            apdat_ = main.AppData.GetInstance();
            canvas_ = kairo.unity.ui.Canvas.GetInstance();
            formMan_ = global::form.FormManager.GetInstance();

            frame_ = 0;
            SetSoftLabel(string.Empty, string.Empty);

            return true;
        }

        public override bool Update()
        {
            base.Update();

            ++frame_;
            // Keeps the counter from going negative: at int.MaxValue - 1 the increment gives
            // int.MaxValue, and the remainder turns that into 0.
            frame_ %= int.MaxValue;


            panel.MainPanel panel = new MainPanel(title_, text_, maxLength_);

            string text = panel.Show(canvas_);
            if (text != null)
            {
                resultText_ = text;
                isChange_ = true;
            }
            else
            {
                // A null panel result leaves isChange_ false and hands back the starting text
                // unchanged.
                resultText_ = text_;
            }

            return Pop();
        }

        public override void Draw(kairo.unity.ui.Graphics g)
        {
            base.Draw(g);
        }



        public override bool Resume()
        {
            bool ret = base.Resume();
            return ret;
        }

        public override bool Finish()
        {
            base.Finish();
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
