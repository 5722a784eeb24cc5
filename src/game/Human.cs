namespace game {
	// 人 (魔女や敵) の描画単位. 絵は AppData.DrawScaledHuman が描くので, いまは BootForm がクラスを先読みするだけ.
	public class Human {
	}
}
