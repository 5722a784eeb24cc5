/*
 * Holds one delayed event record and moves it through byte streams. Serialize writes five ints,
 * the string and a length-prefixed int array in that order, and Deserialize must read them back in
 * exactly the same order.
 */
namespace game{
using java.lang;
using java.io;
using kairo.unity.util;

public class DelayEvent{
	public int		delayId_;
	public int		line_;
	public int		wait_;
	public int		hour_;
	public int		talkChara_;
	public string	args_;
	public int[]	argi_;
	//=====================
	//
	// コンストラクタ.
	//
	//=====================
	public DelayEvent(){
		// -1 marks the id, hour and talking character as unset. argi_ stays null.
		delayId_ = -1;
		line_ = 0;
		wait_ = 0;
		hour_ = -1;
		talkChara_ = -1;
		args_ = string.Empty;
	}


	//=====================
	//
	// コンストラクタ.
	//
	//=====================
	public DelayEvent(int delayId, int line, int wait, int hour, int talkChara, string args, int[] argi){
		delayId_ = delayId;
		line_ = line;
		wait_ = wait;
		hour_ = hour;
		talkChara_ = talkChara;
		args_ = args;
		// The array is copied, so later changes to the caller's array do not reach this record.
		argi_ = null;
		if(argi != null){
			argi_ = new int[argi.Length];
			JSystem.Arraycopy(argi, 0, argi_, 0, argi_.Length);
		}
	}


	//=====================
	//
	// 書き込み.
	//
	//=====================
	public void Serialize(OutputStream os){
		StreamUtil.WriteInt(os, delayId_);
		StreamUtil.WriteInt(os, line_);
		StreamUtil.WriteInt(os, wait_);
		StreamUtil.WriteInt(os, hour_);
		StreamUtil.WriteInt(os, talkChara_);
		// A null string is written as empty, so it reads back as an empty string.
		StreamUtil.WriteString(os, args_==null? string.Empty: args_);
		// A null array is written as length 0, so Deserialize yields an empty array rather than
		// null.
		if(argi_ == null){
			StreamUtil.WriteInt(os, 0);
		} else{
			StreamUtil.WriteInt(os, argi_.Length);
			for(int i = 0; i < argi_.Length; i ++){
				StreamUtil.WriteInt(os, argi_[ i ]);
			}	
		}
	}


	//=====================
	//
	// 読み込み.
	//
	//=====================
	public void Deserialize(InputStream input){
		delayId_ = StreamUtil.ReadInt(input);
		line_ = StreamUtil.ReadInt(input);
		wait_ = StreamUtil.ReadInt(input);
		hour_ = StreamUtil.ReadInt(input);
		talkChara_ = StreamUtil.ReadInt(input);
		args_ = StreamUtil.ReadString(input);
		argi_ = new int[StreamUtil.ReadInt(input)];
		for(int i = 0; i < argi_.Length; i ++){
			argi_[ i ] = StreamUtil.ReadInt(input);
		}	
	}
} // public class DelayEvent
}
