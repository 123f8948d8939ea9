/*
 * Tests the site started from src/ with its default settings and the two sample playlists,
 * favorites and classics. The tests share one sampleSite fixture but open their own HttpClient
 * sessions. They read the HTML with regexes and the siteServer helpers, and they send WebForms
 * postbacks for the two dropdowns. expected holds each playlist's genre options and album names in
 * display order. Tests find a playlist by name or take the first dropdown entry, because the
 * dropdown order is compared only after sorting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static jukebox.tests.siteServer;

namespace jukebox.tests
{
	/// <summary>
	/// src/ の設定とサンプルのプレイリストのまま起動したサイト
	/// </summary>
	public class sampleSite : siteServer
	{
		/// <summary>
		/// A null player serves src/ in place, so no files are copied and no Web.config is written.
		/// </summary>
		public sampleSite() : base(18080, null, null, null) {}
	}

	/// <summary>
	/// 既定の設定（RealOne、リクエストのホスト、src/playList）で動く画面とメタファイル
	/// </summary>
	public class sampleSiteTests : IClassFixture<sampleSite>
	{
		#region field
		readonly sampleSite site;
		// サンプルのプレイリストごとのジャンル一覧とアーティスト順のアルバム一覧
		static readonly Dictionary<string, string[][]> expected = new Dictionary<string, string[][]>{
			{"favorites", new[]{ new[]{"ALL", "Jazz", "Rock", "ポップス"}, new[]{"Evening", "Night Drive", "春の歌"} }},
			{"classics", new[]{ new[]{"ALL", "Jazz", "クラシック"}, new[]{"Daybreak", "組曲集"} }},
		};
		/// <summary>
		/// The Night Drive track URLs, in track order.
		/// </summary>
		static readonly string[] nightDrive = {"rtsp://127.0.0.1/music/night/rock_and_roll.rm", "rtsp://127.0.0.1/music/night/highway.rm"};
		#endregion

		public sampleSiteTests(sampleSite site)
		{
			this.site = site;
		}

		#region 補助
		// アルバムのリンク（クエリ、アルバム名）
		static Match[] albumLinks(string page)
		{
			// Group 1 is the query string and group 2 the album name. A name containing < would
			// not match.
			return Regex.Matches(page, "<A href=\"musiclist.aspx\\?([^\"]*)\">([^<]*)</A>").Cast<Match>().ToArray();
		}

		int playListIndex(string name)
		{
			// Queries carry playListIndex as the dropdown position, so this looks a name up on a
			// fresh root page. It returns -1 if the name is absent.
			return Array.IndexOf(options(body(get(site.client(), "")), "PlayListSelect"), name);
		}

		// メタファイルの本文（URL 一行ずつ）
		string[] metaFile(string query, out string contentType)
		{
			HttpResponseMessage r = get(site.client(), "createMetaFile.aspx?" + query);
			contentType = r.Content.Headers.ContentType.MediaType;
			string text = body(r);
			// The body must end in a newline. Dropping that newline before splitting gives N
			// entries for N URLs, not a trailing empty one.
			Assert.EndsWith("\n", text);
			return text.Remove(text.Length - 1).Split('\n');
		}
		#endregion

		[Fact]
		public void start_rootOpensAlbumListOfPlayListFolder()
		{
			HttpResponseMessage r = get(site.client(), "");
			Assert.Equal(200, (int)r.StatusCode);
			Assert.Equal(new[]{"classics", "favorites"}, options(body(r), "PlayListSelect").OrderBy(s => s));
		}

		[Fact]
		public void albumList_showsGenresAlbumsByArtistAndLinks()
		{
			string page = body(get(site.client(), "WebForm1.aspx"));
			// Picks the expected row for whichever playlist the dropdown lists first.
			string[][] first = expected[options(page, "PlayListSelect")[0]];
			Assert.Equal(first[0], options(page, "GenreSelect"));
			Match[] links = albumLinks(page);
			Assert.Equal(first[1], links.Select(m => m.Groups[2].Value));
			for(int i = 0 ; i < links.Length ; i++)
				Assert.Equal("genre=ALL&index=" + i + "&playListIndex=0", links[i].Groups[1].Value);
			// The play-all links omit index, with and without random=true.
			Assert.Contains("\"createMetaFile.aspx?genre=ALL&playListIndex=0\"", page);
			Assert.Contains("\"createMetaFile.aspx?genre=ALL&playListIndex=0&random=true\"", page);
			foreach(string id in new[]{"PlayListSelect", "GenreSelect"})
				Assert.Matches("name=\"" + id + "\" onchange=\"[^\"]*__doPostBack", page);
		}

		[Fact]
		public void genreSelect_postBackShowsThatGenreOnly()
		{
			HttpClient c = site.client();
			string page = body(get(c, ""));
			string name = options(page, "PlayListSelect")[0];
			// 日本語のジャンル（どちらのプレイリストでも最後）
			string genre = expected[name][0].Last();
			// The playlist name is sent unchanged, so only the genre changes.
			page = postBack(c, page, "GenreSelect", name, genre);
			Match[] links = albumLinks(page);
			// According to expected, filtering to the last genre leaves only the last album
			// listed.
			Assert.Equal(new[]{expected[name][1].Last()}, links.Select(m => m.Groups[2].Value));
			// The genre is URL-encoded in the link, and index restarts at 0 within the filtered
			// list.
			Assert.Equal("genre=" + HttpUtility.UrlEncode(genre) + "&index=0&playListIndex=0", links[0].Groups[1].Value);
			Assert.Contains("\"createMetaFile.aspx?genre=" + HttpUtility.UrlEncode(genre) + "&playListIndex=0&random=true\"", page);
		}

		[Fact]
		public void playListSelect_postBackLoadsOtherFileWithGenreAll()
		{
			HttpClient c = site.client();
			string page = body(get(c, ""));
			string[] names = options(page, "PlayListSelect");
			page = postBack(c, page, "GenreSelect", names[0], expected[names[0]][0].Last());
			// The second postback still sends the first playlist's Japanese genre. The page must
			// show the other playlist's full genre list and all of its albums, so changing the
			// playlist drops the chosen genre.
			page = postBack(c, page, "PlayListSelect", names[1], expected[names[0]][0].Last());
			Assert.Equal(expected[names[1]][0], options(page, "GenreSelect"));
			Match[] links = albumLinks(page);
			Assert.Equal(expected[names[1]][1], links.Select(m => m.Groups[2].Value));
			Assert.Equal("genre=ALL&index=1&playListIndex=1", links[1].Groups[1].Value);
			Assert.Contains("\"createMetaFile.aspx?genre=ALL&playListIndex=1\"", page);
		}

		[Fact]
		public void trackList_showsAlbumTracksWithStreamLinks()
		{
			int fav = playListIndex("favorites");
			// Index 1 of favorites is Night Drive, the second album in expected.
			string query = "genre=ALL&index=1&playListIndex=" + fav;
			string page = body(get(site.client(), "musiclist.aspx?" + query));
			Assert.Contains("アルバム：Night Drive<BR>アーティスト：The Night Band", page);
			// 生の & を含むタイトル
			Assert.Contains("<TD>Rock & Roll Night</TD>", page);
			foreach(string url in nightDrive)
				Assert.Contains("<A href=\"" + url + "\">" + url + "</A>", page);
			// "haru" is a path segment of another album's tracks, so its absence shows that only
			// the chosen album is listed.
			Assert.DoesNotContain("haru", page);
			Assert.Contains("\"createMetaFile.aspx?" + query + "\"", page);
			Assert.Contains("\"createMetaFile.aspx?" + query + "&random=true\"", page);
			// アルバム数を超えるインデックスはアルバムも曲も出さない
			page = body(get(site.client(), "musiclist.aspx?genre=ALL&index=9&playListIndex=" + fav));
			// Index 9 is beyond favorites' three albums: the page still renders, with an empty
			// album name and no stream links.
			Assert.Contains("アルバム：<BR>", page);
			Assert.DoesNotContain("rtsp://", page);
		}

		[Fact]
		public void realOneMetaFile_albumOrWholeGenre()
		{
			int fav = playListIndex("favorites");
			string type;
			// An album metafile lists that album's URLs one per line, sent as RealAudio.
			Assert.Equal(nightDrive, metaFile("genre=ALL&index=1&playListIndex=" + fav, out type));
			Assert.Equal("audio/x-pn-realaudio", type);
			string[] all = metaFile("genre=ALL&playListIndex=" + fav, out type);
			// Without index, the metafile holds the whole genre, which is all five favorites
			// tracks. It starts with Evening's track, the first album listed.
			Assert.Equal(5, all.Length);
			Assert.Equal("rtsp://127.0.0.1/music/evening/blue_hour.rm", all[0]);
			// A genre filter without index gives only that genre's tracks.
			Assert.Equal(new[]{"rtsp://127.0.0.1/music/haru/sakura.rm", "rtsp://127.0.0.1/music/haru/kaze.rm"},
				metaFile("genre=" + HttpUtility.UrlEncode("ポップス") + "&playListIndex=" + fav, out type));
			// アルバム数を超えるインデックスや曲のないジャンルは空のメタファイル
			Assert.Equal("", body(get(site.client(), "createMetaFile.aspx?genre=ALL&index=9&playListIndex=" + fav)));
			// Blues is not among favorites' genres.
			Assert.Equal("", body(get(site.client(), "createMetaFile.aspx?genre=Blues&playListIndex=" + fav)));
		}

		[Fact]
		public void realOneMetaFile_shuffleHoldsEachTrackOnce()
		{
			int fav = playListIndex("favorites");
			string type;
			string[] ordered = metaFile("genre=ALL&playListIndex=" + fav, out type);
			bool reordered = false;
			// Tries up to 20 shuffles to find a new order, and checks each time that the shuffle
			// is the same tracks sorted differently. If the 120 orders of five tracks were equally
			// likely, failing all 20 tries would be very unlikely.
			for(int i = 0 ; i < 20 && !reordered ; i++){
				string[] shuffled = metaFile("genre=ALL&playListIndex=" + fav + "&random=true", out type);
				Assert.Equal(ordered.OrderBy(s => s), shuffled.OrderBy(s => s));
				reordered = !ordered.SequenceEqual(shuffled);
			}
			Assert.True(reordered);
		}

		[Fact]
		public void errorPage_codeOneOrUnknown()
		{
			// errcode=1 has its own message. An unknown code and a missing errcode share the
			// fallback message.
			Assert.Contains("プレイリストファイルが正常に読み込めませんでした", body(get(site.client(), "error.aspx?errcode=1")));
			Assert.Contains("該当するエラーが存在しません", body(get(site.client(), "error.aspx?errcode=9")));
			Assert.Contains("該当するエラーが存在しません", body(get(site.client(), "error.aspx")));
		}
	}
}
