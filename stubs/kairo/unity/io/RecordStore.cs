// Stand-in for the maker's framework (kairo.unity.io): record stores kept as files in the save folder.
namespace kairo.unity.io {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using java.io;

	public interface RecordStoreListener {
		/** A record write failed; dos.Flush() retries it. true = go on writing. */
		bool OnWriteRecordError(DataOutputStream dos, Exception err);
	}

	/**
	 * Store 0 (the save data) has a fixed total size and records reserved by AddRecord;
	 * its reserved sizes are in "store0.inf" (one a line) and each written record in "store0_N.dat".
	 * Store 1 holds the resource records: one never written ("store1_N.dat") is the packaged "resN.dat".
	 */
	public class RecordStore {
		private const int TOTAL_SIZE = 256 * 1024;
		private const int RECORD_INFO_SIZE = 16;
		private const int STORE_RESOURCE = 1;

		private static string saveFolder_ = "save";
		private static RecordStoreListener listener_;
		private static object lock_ = new object();

		private int store_;

		private RecordStore(int store) {
			store_ = store;
		}

		/** The folder of the record files (default "save" in the current directory). */
		public static void SetSaveFolder(string dir) {
			saveFolder_ = dir;
		}
		public static void SetListener(RecordStoreListener listener) {
			listener_ = listener;
		}
		/** Bytes of bookkeeping that each record takes from the store. */
		public static int GetRecordInfoSize() {
			return RECORD_INFO_SIZE;
		}

		/** Makes the save store (store 0) anew, without records. */
		public static void CreateRecordStore() {
			lock (lock_) {
				Directory.CreateDirectory(saveFolder_);
				foreach (string f in Directory.GetFiles(saveFolder_, "store0_*.dat")) {
					File.Delete(f);
				}
				File.WriteAllText(InfoPath(0), string.Empty);
			}
		}
		public static RecordStore OpenRecordStore(int store) {
			if (store != STORE_RESOURCE) {
				LoadSizes(store);
			}
			return new RecordStore(store);
		}
		public void CloseRecordStore() {
		}

		/** Reserves the next record, of that size. The reserved data may not exceed the store's total. */
		public void AddRecord(int size) {
			lock (lock_) {
				if (store_ == STORE_RESOURCE) {
					throw new IOException("record store " + store_ + " has no reserved records");
				}
				List<int> sizes = LoadSizes(store_);
				long used = 0;
				foreach (int s in sizes) {
					used += s;
				}
				if (size < 0 || used + size > TOTAL_SIZE) {
					throw new IOException("record store " + store_ + " is full (" + size + " bytes asked)");
				}
				File.AppendAllText(InfoPath(store_), size + "\n");
			}
		}
		/** The total minus the reserved records and their info. */
		public int GetSizeAvailable() {
			lock (lock_) {
				if (store_ == STORE_RESOURCE) {
					return 0;
				}
				List<int> sizes = LoadSizes(store_);
				long left = TOTAL_SIZE;
				foreach (int s in sizes) {
					left -= s + RECORD_INFO_SIZE;
				}
				return (int) Math.Max(0, left);
			}
		}

		/** The record's data (empty if reserved but never written); throws if it does not exist. */
		public static byte[] ReadRecord(int store, int record) {
			lock (lock_) {
				string path = RecordPath(store, record);
				if (store == STORE_RESOURCE) {
					return File.Exists(path) ? File.ReadAllBytes(path) : Storage.Read(3, false, "res" + record + ".dat");
				}
				List<int> sizes = LoadSizes(store);
				if (record < 0 || record >= sizes.Count) {
					throw new IOException("record " + record + " of store " + store + " does not exist");
				}
				return File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
			}
		}

		/** Writes a record; on failure the listener may free space and ask for one retry. */
		public static void WriteRecord(int store, int record, byte[] data) {
			DataOutputStream dos = new DataOutputStream(new RecordOutputStream(store, record));
			dos.Write(data, 0, data.Length);
			try {
				dos.Flush();
			} catch (Exception e) {
				RecordStoreListener listener = listener_;
				if (listener == null || !listener.OnWriteRecordError(dos, e)) {
					throw;
				}
				// the retry (nothing left to do if the listener's own retry went through)
				dos.Flush();
			}
		}

		/** Drops what was written to the record: a store-1 record is the packaged one again, a save record is empty. */
		public static void DeleteRecord(int store, int record) {
			lock (lock_) {
				string path = RecordPath(store, record);
				if (File.Exists(path)) {
					File.Delete(path);
				}
			}
		}

		private static string InfoPath(int store) {
			return Path.Combine(saveFolder_, "store" + store + ".inf");
		}
		private static string RecordPath(int store, int record) {
			return Path.Combine(saveFolder_, "store" + store + "_" + record + ".dat");
		}
		private static List<int> LoadSizes(int store) {
			string path = InfoPath(store);
			if (!File.Exists(path)) {
				throw new IOException("record store " + store + " does not exist");
			}
			List<int> sizes = new List<int>();
			foreach (string line in File.ReadAllLines(path)) {
				if (line.Length > 0) {
					sizes.Add(int.Parse(line));
				}
			}
			return sizes;
		}

		/** Keeps what is written; Flush writes it to the record file. */
		private class RecordOutputStream : OutputStream {
			private int store_;
			private int record_;
			private MemoryStream buffer_ = new MemoryStream();
			private bool written_;

			public RecordOutputStream(int store, int record) {
				store_ = store;
				record_ = record;
			}
			public override void Write(byte[] b, int off, int len) {
				buffer_.Write(b, off, len);
				written_ = false;
			}
			public override void Flush() {
				if (written_) {
					return;
				}
				lock (lock_) {
					byte[] data = buffer_.ToArray();
					if (store_ != STORE_RESOURCE) {
						List<int> sizes = LoadSizes(store_);
						if (record_ < 0 || record_ >= sizes.Count) {
							throw new IOException("record " + record_ + " of store " + store_ + " does not exist");
						}
						if (data.Length > sizes[record_]) {
							throw new IOException("record " + record_ + " of store " + store_ + " holds " + sizes[record_] + " bytes, not " + data.Length);
						}
					}
					Directory.CreateDirectory(saveFolder_);
					string path = RecordPath(store_, record_);
					File.WriteAllBytes(path + ".tmp", data);
					File.Move(path + ".tmp", path, true);
				}
				written_ = true;
			}
		}
	}
}
