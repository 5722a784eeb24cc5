namespace touch
{
	//==============================
	// <T>タッチの値.</T>
	//==============================
	public class Helper
	{
		/** タッチの値の種類(上位16ビット) */
		public enum ID
		{
			SELECTER = surface.GameView.VALUE_SELECT,
			COMMAND = surface.GameView.VALUE_SELMENU,
		}
	}
}
