namespace game
{
	using kairo.unity.ui;
	using form;

	//==============================
	// <T>魔法弾.</T>
	//==============================
	public class Magics : ObjectBase
	{
		public int type_;
		public int status_;
		public float posX_;
		public float posY_;
		public float posW_;
		public float posH_;
		public int LongPressAttribute_;

		public Magics(int x, int y, int type, int power, bool full, int longPress)
		{
			posX_ = x;
			posY_ = y;
			type_ = type;
		}

		public bool UpdateMagic()
		{
			return true;
		}

		public void Hit()
		{
		}

		public override bool Update(QuestForm form)
		{
			return true;
		}

		public override void Draw(Graphics g, int ofsX, int ofsY, QuestForm form)
		{
		}

		public void Draw(Graphics g)
		{
		}
	}
}
