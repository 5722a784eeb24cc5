/*
 * Handles a failed record write by disposing a cached resource manager to free memory, retrying
 * the stream flush, then reloading that manager's records in a finally block whether or not the
 * retry succeeded.
 */
using System;
using java.io;
using java.lang;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;
using kairo.common.cfg;

namespace main {
	//==============================
	// <T>再開レコードストア.</T>
	//==============================
	public class RecordStoreResume: RecordStoreListener {
		//==============================
		// <T>コンストラクタ.</T>
		//==============================
		public RecordStoreResume():base() {
		}

		//==============================
		// <T>書き込み失敗時に呼び出される.</T>
		// 
		//                                    dos 出力ストリーム
		//                                    err エラー
		// @return true=書き込み処理を継続する 
		//==============================
		public bool OnWriteRecordError(DataOutputStream dos, global::System.Exception err) {
			AppData app = AppData.GetInstance();

			JInteger exist = new JInteger(0);

			// Rows are {marker, manager, record numbers}; only rows whose marker is this exist
			// object get freed and restored.
			object[][] fs = new object[][] { new object[]{ exist, app.resCom_, new int[]{ 2} }};

			// j counts rows reached, so breaking at row 0 leaves j = 1 for the restore loop.
			int j = 1;

			try {
			for (int i = 0; i < fs.Length; i++, j++) {
				if (Config.PRINT) {
					Log.Info("書き込み失敗:step-" + i, null);
				}
				JInteger f = (JInteger)fs[i][0];
				if (f == exist) {
					if (fs[i][1] == null) {
						continue;
					} else {
						ResourceManager r = (ResourceManager)fs[i][1];
						if (r == null) {
							continue;
						}
						r.Dispose(true);
					}
				}
				try {
					//解放によって、メモリが空いたので、書き込みを再試行
					dos.Flush();
					break;
				} catch (global::System.Exception ex) {
					if (i == fs.Length - 1) {
						// The finally block still runs, so the manager is reloaded even on
						// failure.
						return false;
					}
				}
			}
			}finally{
				if (j > fs.Length) {
					j = fs.Length;
				}
			for (int i = 0; i < j; i++) {
				JInteger f = (JInteger)fs[i][0];
				if (f == exist) {
					ResourceManager r = (ResourceManager)fs[i][1];
					int[] rs = (int[])fs[i][2];
					if (r == null) {
						continue;
					}
					for (int k = 0; k < rs.Length; k++) {
						try {
							// Errors are ignored so one failed record does not stop the others.
							r.LoadStart(RecordStore.ReadRecord(1, rs[k]), 3);
						} catch (global::System.Exception ex) {
						}
					}
				}
			}
			}
			return true;
		}
	}
}
