/*
 * Holds the position, size, state and combat stats shared by quest objects, along with the
 * abstract per-frame Update and Draw that receive the QuestForm.
 */
namespace game{
using java.lang;
using form;
using main;
using surface;
using kairo.unity.ui;
using kairo.unity.surface;

//=====================================================
//
// ObjectBaseクラス.
//
//=====================================================
public abstract class ObjectBase
{
	//---------------------------
	// インスタンス.
	//---------------------------
	public static AppData		apdat_;
	/// <summary>
	/// Static, so every object shares one reference. Each constructor reassigns it from the
	/// singleton.
	/// </summary>
	public static GameView		view_;
	//---------------------------
	// インスタンス変数.
	//---------------------------
	public int		baseType_;
	public int		scale_;
	public int		charID_;
	public int		entryNum_;
	// [セブ]
	public int		seb_;
	public int		x_;
	public int		y_;
	public int		w_;
	public int		h_;
	public int		speed_;
	public int		state_;
	public int		hp_;
	public int		maxHp_;
	public int		mp_;
	public int		maxMp_;
	public int		atk_;
	public int		def_;
	public int		mistake_;
	//=========================
	//
	// 更新.
	//
	//	true  ・・・ 通常通り.
	//
	//=========================
	public abstract bool Update(QuestForm form);


	//=========================
	//
	// 表示.
	//
	//=========================
	public abstract void Draw(Graphics g, int ofsX, int ofsY, QuestForm form);

	/// <summary>
	/// Runs before any subclass constructor body, so Enemy.Init can use apdat_ and view_.
	/// </summary>
	public ObjectBase(){
		apdat_			= AppData.GetInstance();
		view_			= GameView.GetInstance();
	}
} // class ObjectBase;
}
