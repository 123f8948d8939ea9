/*
 * Starts two copied sites with their own Web.config. wmtSite uses the WMT player and a fixed
 * streaming host, with a folder holding one playlist made from classics.RMP in which one file name
 * contains & and quotes. emptySite points at a folder with no playlists. The tests check the
 * folder and host settings in the track list and the ASX metafile, and the redirect to the error
 * page when no playlist can be read.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml;
using Xunit;
using static jukebox.tests.siteServer;

namespace jukebox.tests
{
	/// <summary>
	/// Player = WMT、StreamingServerURL と PlayListFolderName を設定したサイト
	/// </summary>
	public class wmtSite : siteServer
	{
		/// <summary>
		/// This is the same per-port path the base constructor copies the site into, so Dispose
		/// deletes the playlist folder along with the site.
		/// </summary>
		public static readonly string folder = Path.Combine(siteFolder(18090), "mine");

		/// <summary>
		/// makeFolder runs as a base-constructor argument, so the playlist exists before the server
		/// starts.
		/// </summary>
		public wmtSite() : base(18090, makeFolder(), "WMT", "media.example") {}

		static string makeFolder()
		{
			Directory.CreateDirectory(folder);
			// & と " を含むパスにする
			Encoding sjis = Encoding.GetEncoding("Shift_JIS");
			// Reading and writing as Shift_JIS keeps the Japanese text intact. Replacing "02.rm"
			// renames one kumikyoku track.
			File.WriteAllText(Path.Combine(folder, "mine.RMP"), File.ReadAllText(Path.Combine(root, "src/playList/classics.RMP"), sjis).Replace("02.rm", "R&B \"2\".rm"), sjis);
			return folder;
		}
	}

	/// <summary>
	/// プレイリストのないフォルダを指すサイト
	/// </summary>
	public class emptySite : siteServer
	{
		public static readonly string folder = Path.Combine(siteFolder(18100), "empty");

		/// <summary>
		/// CreateDirectory returns the folder's info, and the new folder holds no .RMP file.
		/// </summary>
		public emptySite() : base(18100, Directory.CreateDirectory(folder).FullName, "RealOne", "") {}
	}

	public class settingsTests : IClassFixture<wmtSite>
	{
		readonly wmtSite site;

		public settingsTests(wmtSite site)
		{
			this.site = site;
		}

		[Fact]
		public void settings_playListFolderAndStreamingHost()
		{
			Assert.Equal(new[]{"mine"}, options(body(get(site.client(), "")), "PlayListSelect"));
			string page = body(get(site.client(), "musiclist.aspx?genre=ALL&index=0&playListIndex=0"));
			// Index 0 is Daybreak. The mms scheme follows from WMT and the host comes from
			// StreamingServerURL.
			Assert.Contains(">mms://media.example/music/daybreak/swing.rm</A>", page);
			page = body(get(site.client(), "musiclist.aspx?genre=ALL&index=1&playListIndex=0"));
			// In the HTML href, & and quotes must appear as &amp; and &quot;.
			Assert.Contains("<A href=\"mms://media.example/music/kumikyoku/R&amp;B &quot;2&quot;.rm\">", page);
		}

		[Fact]
		public void windowsMediaMetaFile_asxOfMmsEntries()
		{
			HttpResponseMessage r = get(site.client(), "createMetaFile.aspx?genre=ALL&index=1&playListIndex=0");
			Assert.Equal("video/x-ms-asf", r.Content.Headers.ContentType.MediaType);
			XmlDocument asx = new XmlDocument();
			// Loading succeeds only if the ASX escaped & and the quotes, and the Href values read
			// back decoded.
			asx.LoadXml(body(r));
			Assert.Equal(new[]{"mms://media.example/music/kumikyoku/01.rm", "mms://media.example/music/kumikyoku/R&B \"2\".rm"},
				asx.SelectNodes("/ASX/Entry/Ref/@Href").Cast<XmlNode>().Select(n => n.Value));
		}
	}

	public class emptyFolderTests : IClassFixture<emptySite>
	{
		readonly emptySite site;

		public emptyFolderTests(emptySite site)
		{
			this.site = site;
		}

		[Fact]
		public void pages_redirectToErrorWhenFolderEmptyOrMissing()
		{
			string[] pages = {"", "musiclist.aspx?genre=ALL&index=0&playListIndex=0", "createMetaFile.aspx?genre=ALL&playListIndex=0"};
			foreach(string p in pages)
				Assert.EndsWith("error.aspx?errcode=1", get(site.client(), p).Headers.Location.ToString());
			// The folder is empty, so a non-recursive delete works. A missing folder must then
			// behave like an empty one.
			Directory.Delete(emptySite.folder);
			Assert.EndsWith("error.aspx?errcode=1", get(site.client(), "").Headers.Location.ToString());
		}
	}
}
