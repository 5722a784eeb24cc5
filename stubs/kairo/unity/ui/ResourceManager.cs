// Stand-in for the maker's framework (kairo.unity.ui): a resource pack. A pack is a zip of small text entries:
//   seb.inf    sprite sets, one line "sets frames w h [x y]": that many sets of that many frames whose bounding box is
//              (x, y, w, h) from the drawing point (x y default -w/2 -h/2)
//   img.inf    blank images, one line "count w h"
//   sound.inf  sounds, one name a line
// ('#' starts a comment). The 7-argument constructor names the image and sprite entries instead (null = default).
// A missing entry gives an empty list. Nothing is drawn; a sprite set out of range is not drawn.
namespace kairo.unity.ui {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.IO.Compression;
	using System.Text;
	using kairo.unity.sound;

	public class ResourceManager {
		public Seb[] seb = new Seb[0];
		public Image[] img = new Image[0];
		public Sound[] sound = new Sound[0];
		private string imgEntry_ = "img.inf";
		private string sebEntry_ = "seb.inf";
		private int recordNameBits_;

		public ResourceManager() {
		}
		/** 画像とスプライトのエントリ名(nullは既定)。残りは枠組みの他のエントリで、このスタンドインでは使わない */
		public ResourceManager(string imgEntry, string sebEntry, string entry2, string entry3, string entry4, string entry5, string entry6) {
			if (imgEntry != null) {
				imgEntry_ = imgEntry;
			}
			if (sebEntry != null) {
				sebEntry_ = sebEntry;
			}
		}
		public ResourceManager SetRecordNameBits(int bits) {
			recordNameBits_ = bits;
			return this;
		}
		/** パッケージのファイル名から読む */
		public void Load(string name, int flags) {
			Load(kairo.unity.io.Storage.Read(3, false, name), flags);
		}
		/** zipのバイト列から読む(flagsは使わない) */
		public void Load(byte[] data, int flags) {
			Dispose();
			using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read)) {
				List<Seb> sebs = new List<Seb>();
				foreach (int[] v in ReadLines(zip, sebEntry_, 4)) {
					int x = v.Length > 5 ? v[4] : -v[2] / 2;
					int y = v.Length > 5 ? v[5] : -v[3] / 2;
					for (int i = 0; i < v[0]; i++) {
						sebs.Add(new Seb(v[1], x, y, v[2], v[3]));
					}
				}
				List<Image> imgs = new List<Image>();
				foreach (int[] v in ReadLines(zip, imgEntry_, 3)) {
					for (int i = 0; i < v[0]; i++) {
						imgs.Add(new Image(v[1], v[2]));
					}
				}
				List<Sound> sounds = new List<Sound>();
				foreach (string name in ReadText(zip, "sound.inf")) {
					sounds.Add(new Sound(name));
				}
				seb = sebs.ToArray();
				img = imgs.ToArray();
				sound = sounds.ToArray();
			}
		}
		/** 再読み込み(書き込み失敗から戻るとき) */
		public void LoadStart(byte[] data, int flags) {
			Load(data, flags);
		}
		private static List<string> ReadText(ZipArchive zip, string name) {
			List<string> lines = new List<string>();
			ZipArchiveEntry e = zip.GetEntry(name);
			if (e == null) {
				return lines;
			}
			using (StreamReader r = new StreamReader(e.Open(), Encoding.UTF8)) {
				string line;
				while ((line = r.ReadLine()) != null) {
					int c = line.IndexOf('#');
					line = (c >= 0 ? line.Substring(0, c) : line).Trim();
					if (line.Length > 0) {
						lines.Add(line);
					}
				}
			}
			return lines;
		}
		private static List<int[]> ReadLines(ZipArchive zip, string name, int min) {
			List<int[]> rows = new List<int[]>();
			foreach (string line in ReadText(zip, name)) {
				string[] f = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (f.Length < min) {
					throw new FormatException(name + ": " + line);
				}
				rows.Add(Array.ConvertAll(f, int.Parse));
			}
			return rows;
		}

		public void DrawSeb(Graphics g, float x, float y, int set) {
			if (set >= 0 && set < seb.Length) {
				DrawSeb(g, x, y, set, seb[set].GetCurrentFrame());
			}
		}
		public void DrawSeb(Graphics g, float x, float y, int set, int frame) {
			if (set >= 0 && set < seb.Length) {
				seb[set].DrawFrame(g, x, y, img, frame, -1);
			}
		}

		public void Dispose() {
			foreach (Sound s in sound) {
				s.Stop();
			}
			seb = new Seb[0];
			img = new Image[0];
			sound = new Sound[0];
		}
		/** imagesOnly=trueなら画像のメモリだけを放す(空の画像はメモリを持たないので、何も変わらない) */
		public void Dispose(bool imagesOnly) {
			if (!imagesOnly) {
				Dispose();
			}
		}
	}
}
