/*
 * Builds a three-track playlist file in Shift_JIS in the temp folder, loads it into a playList,
 * and checks album grouping, the genre list and filter, and how clip fields are read from the
 * file. load writes, parses and deletes the file for each test, so every test gets its own
 * playList and the tests share no state.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace jukebox.tests
{
	/// <summary>
	/// ジョブが拠って立つ playList の規則（Shift_JIS のファイルから直接読む）
	/// </summary>
	public class playListTests
	{
		static playList load()
		{
			string file = Path.Combine(Path.GetTempPath(), "jukebox-rules.RMP");
			// The raw & in the first title is left unescaped, and the third test expects playList
			// to read it as it stands.
			File.WriteAllText(file, "<?xml version=\"1.0\"?>\n<PLAYLIST>\n"
				+ "<TRACK><ID>1</ID><TITLE>Z & Y</TITLE><ALBUM>B</ALBUM><ARTIST>ゼット</ARTIST><GENRE>ロック</GENRE><FILENAME>C:\\m\\b\\1.rm</FILENAME></TRACK>\n"
				+ "<TRACK><ID>2</ID><TITLE>t2</TITLE><ALBUM>A</ALBUM><ARTIST>Amy</ARTIST><GENRE>Jazz</GENRE><FILENAME>C:\\m\\a\\2.rm</FILENAME></TRACK>\n"
				+ "<TRACK><ID>3</ID><TITLE>t3</TITLE><ALBUM>B</ALBUM><ARTIST>ゼット</ARTIST><GENRE>ロック</GENRE><FILENAME>C:\\m\\b\\3.rm</FILENAME></TRACK>\n"
				+ "</PLAYLIST>\n", Encoding.GetEncoding("Shift_JIS"));
			playList p = new playList(file);
			// The file is gone before any assertion runs, so the tests pass only if playList has
			// read everything in its constructor.
			File.Delete(file);
			return p;
		}

		[Fact]
		public void albums_onceEachSortedByArtist()
		{
			playList p = load();
			// Tracks 1 and 3 share album B, so B appears once: A by Amy comes first with index 0,
			// and B by ゼット has index 1.
			Assert.Equal(new[]{"A", "B"}, p.albumList.Cast<clip>().Select(c => c.album));
			Assert.Equal(new[]{0, 1}, p.albumList.Cast<clip>().Select(c => c.index));
			Assert.Equal(3, p.clipList.Count);
		}

		[Fact]
		public void genre_listAllFirstAndFilter()
		{
			playList p = load();
			Assert.Equal(new[]{"ALL", "Jazz", "ロック"}, p.getGenre().Cast<string>());
			p.setGenre("ロック");
			// Filtering on ロック keeps only album B and both of its tracks, in file order.
			Assert.Equal(new[]{"B"}, p.albumList.Cast<clip>().Select(c => c.album));
			Assert.Equal(new[]{"Z & Y", "t3"}, p.clipList.Cast<clip>().Select(c => c.title));
		}

		[Fact]
		public void shiftJisText_rawAmpersand_windowsPathCutToURL()
		{
			clip c = (clip)load().albumList[1];
			Assert.Equal("ゼット", c.artist);
			Assert.Equal("Z & Y", c.title);
			// "C:\m\b\1.rm" becomes "/m/b/1.rm": the drive is dropped and the backslashes turn
			// into slashes. A bare name gets a leading slash.
			Assert.Equal("/m/b/1.rm", c.fileName);
			Assert.Equal("/bare.rm", new clip("bare.rm").fileName);
		}
	}
}
