namespace game
{
	using kairo.unity.ui;
	using form;

	//==============================
	// <T>宝箱.</T>
	//==============================
	public class Gift : ObjectBase
	{
		public void Open(QuestForm form)
		{
		}

		public override bool Update(QuestForm form)
		{
			return true;
		}

		public override void Draw(Graphics g, int ofsX, int ofsY, QuestForm form)
		{
		}
	}
}
