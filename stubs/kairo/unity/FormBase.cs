// Stand-in for the maker's framework (kairo.unity.form): forms and the form stack.
namespace kairo.unity.form {
	using System.Collections.Generic;
	using kairo.unity.ui;

	public interface TouchValueAccessor {
		int GetTouchValue(int type, int defaultValue);
		void SetTouchValue(int type, int value);
	}

	public class FormBase : TouchValueAccessor {
		private int id_;
		private string[] softLabels_ = new string[4];

		public FormBase(int id) {
			id_ = id;
		}
		public int GetId() {
			return id_;
		}
		public virtual bool Init() {
			return true;
		}
		public virtual bool Update() {
			return true;
		}
		public virtual void Draw(Graphics g) {
		}
		public virtual bool Resume() {
			return true;
		}
		public virtual bool Finish() {
			return true;
		}
		public virtual int GetTouchValue(int type, int defaultValue) {
			return defaultValue;
		}
		public virtual void SetTouchValue(int type, int value) {
		}
		/** ソフトキーのラベル(左, 右, 左2, 右2) */
		public void SetSoftLabel(string left, string right, string left2 = null, string right2 = null) {
			softLabels_ = new string[] { left, right, left2, right2 };
		}
		public string GetSoftLabel(int index) {
			return softLabels_[index];
		}
		public FormManagerBase GetFormManager() {
			return IApplication.GetCurrentApp().GetFormManager();
		}
		public bool Active() {
			return GetFormManager().GetTopForm() == this;
		}
		public virtual bool Push(FormBase form) {
			return GetFormManager().Push(form);
		}
		public virtual bool Pop() {
			return GetFormManager().Pop(this);
		}
	}

	public class FormManagerBase {
		private List<FormBase> forms_ = new List<FormBase>();
		private FormBase current_;
		private bool pause_;
		private bool ended_;

		public int GetFormsNum() {
			lock (forms_) {
				return forms_.Count;
			}
		}
		public FormBase GetForm(int index) {
			lock (forms_) {
				return index >= 0 && index < forms_.Count ? forms_[index] : null;
			}
		}
		public FormBase GetTopForm() {
			lock (forms_) {
				return forms_.Count == 0 ? null : forms_[forms_.Count - 1];
			}
		}
		/** 更新中・描画中のフォーム */
		public FormBase GetCurrentForm() {
			return current_ ?? GetTopForm();
		}
		public bool Push(FormBase form) {
			lock (forms_) {
				ended_ = false;
				form.Init();
				forms_.Add(form);
			}
			return true;
		}
		public bool Pop() {
			return Pop(GetTopForm());
		}
		public bool Pop(FormBase form) {
			FormBase below = null;
			lock (forms_) {
				if (form == null || !forms_.Remove(form)) {
					return false;
				}
				form.Finish();
				below = forms_.Count == 0 ? null : forms_[forms_.Count - 1];
			}
			if (below != null) {
				below.Resume();
			}
			return true;
		}
		public bool ChangeCurrentForm(FormBase form) {
			lock (forms_) {
				FinishAll();
				ended_ = false;
				form.Init();
				forms_.Add(form);
			}
			return true;
		}
		public bool RemoveAllForms() {
			lock (forms_) {
				FinishAll();
				ended_ = true;
			}
			return true;
		}
		private void FinishAll() {
			while (forms_.Count > 0) {
				FormBase f = forms_[forms_.Count - 1];
				forms_.RemoveAt(forms_.Count - 1);
				f.Finish();
			}
		}
		/** 全フォームが終了してアプリが終わったか */
		public bool IsEnded() {
			return ended_;
		}
		public virtual void Resume() {
			FormBase top = GetTopForm();
			if (top != null) {
				top.Resume();
			}
		}
		public void Update() {
			FormBase top = GetTopForm();
			if (top == null) {
				return;
			}
			PreUpdate();
			current_ = top;
			try {
				top.Update();
			} finally {
				current_ = null;
			}
			if (GetFormsNum() > 0) {
				Updated();
			}
		}
		public void Draw(Graphics g) {
			FormBase[] forms;
			lock (forms_) {
				forms = forms_.ToArray();
			}
			PreDraw();
			try {
				foreach (FormBase f in forms) {
					current_ = f;
					f.Draw(g);
				}
			} finally {
				current_ = null;
			}
			Drawn();
		}
		protected virtual void PreUpdate() {
		}
		protected virtual void Updated() {
		}
		protected virtual void PreDraw() {
		}
		protected virtual void Drawn() {
		}
		/** 戻るキーで終了するか尋ねる */
		protected virtual bool DoTerminationDialog() {
			return false;
		}
		public bool IsPause() {
			return pause_;
		}
		public void SetPause(bool pause) {
			pause_ = pause;
		}
		public bool IsCapturing() {
			return false;
		}
	}
}
