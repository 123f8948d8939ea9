/*
 * Starts the site as a child process through start.sh with a site folder and a port, polls until
 * it answers, and stops it in Dispose. It also supplies the static helpers the tests use: GET,
 * response text, dropdown option values and WebForms postbacks. These helpers block on the async
 * calls with .Result. The site is served either from src/ as it stands, or from a per-port temp
 * copy of the pages and jukebox.dll with a generated Web.config, which Dispose deletes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;

namespace jukebox.tests
{
	/// <summary>
	/// start.sh と同じ方法（nginx の後ろの fastcgi-mono-server4）でサイトを起動し、終了時に止める
	/// </summary>
	public class siteServer : IDisposable
	{
		#region field
		/// <summary>
		/// The repository root is the nearest folder above the test binaries that contains
		/// start.sh.
		/// </summary>
		public static readonly string root = findRoot();
		public readonly string site;
		/// <summary>
		/// Set only for the temp copy, so Dispose never deletes src/.
		/// </summary>
		readonly bool copied;
		readonly int port;
		readonly Process process;
		#endregion

		/// <summary>
		/// player が null なら src/ をそのまま、それ以外は一時フォルダにサイトを写し Web.config の appSettings を置き換える
		/// </summary>
		public siteServer(int port, string playListFolder, string player, string streamingURL)
		{
			this.port = port;
			if(player == null){
				site = Path.Combine(root, "src");
			}else{
				copied = true;
				site = siteFolder(port);
				Directory.CreateDirectory(Path.Combine(site, "bin"));
				// The ? matches any one character, so .aspx and the other .as?x page files are
				// copied.
				foreach(string f in Directory.GetFiles(Path.Combine(root, "src"), "*.as?x"))
					File.Copy(f, Path.Combine(site, Path.GetFileName(f)), true);
				File.Copy(Path.Combine(root, "src/bin/jukebox.dll"), Path.Combine(site, "bin/jukebox.dll"), true);
				// The written file holds only these three appSettings and replaces whatever was
				// copied before.
				File.WriteAllText(Path.Combine(site, "Web.config"), "<configuration><appSettings>"
					+ "<add key=\"PlayListFolderName\" value=\"" + playListFolder + "\" />"
					+ "<add key=\"Player\" value=\"" + player + "\" />"
					+ "<add key=\"StreamingServerURL\" value=\"" + streamingURL + "\" />"
					+ "</appSettings></configuration>");
			}
			ProcessStartInfo info = new ProcessStartInfo("bash", "start.sh " + site + " " + port);
			info.WorkingDirectory = root;
			info.UseShellExecute = false;
			process = Process.Start(info);
			// Polls 120 times, 500 ms apart, for about 60 s in total, and swallows connection
			// errors while the server starts. error.aspx answers even for a folder without
			// playlists, so emptySite can start too.
			for(int i = 0 ; i < 120 ; i++){
				try{
					if(get(client(), "error.aspx").StatusCode == HttpStatusCode.OK) return;
				}catch(Exception){}
				Thread.Sleep(500);
			}
			// A constructor that throws leaves no object for the fixture to dispose, so the
			// process is stopped and the copy removed here first.
			Dispose();
			throw new Exception("site did not start on port " + port);
		}

		/// <summary>
		/// 写したサイトのフォルダ（止めるときに中身ごと消す）
		/// </summary>
		public static string siteFolder(int port)
		{
			return Path.Combine(Path.GetTempPath(), "jukebox-site-" + port);
		}

		/// <summary>
		/// 自分のセッション（クッキー）を持つクライアント。リダイレクトは追わない
		/// </summary>
		public HttpClient client()
		{
			HttpClientHandler handler = new HttpClientHandler();
			// Redirects are left unfollowed so that tests can read the Location header.
			handler.AllowAutoRedirect = false;
			handler.CookieContainer = new CookieContainer();
			HttpClient c = new HttpClient(handler);
			c.BaseAddress = new Uri("http://127.0.0.1:" + port + "/");
			return c;
		}

		public static HttpResponseMessage get(HttpClient c, string url)
		{
			return c.GetAsync(url).Result;
		}

		public static string body(HttpResponseMessage r)
		{
			return r.Content.ReadAsStringAsync().Result;
		}

		/// <summary>
		/// ドロップダウンを選んだときのポストバックを送る
		/// </summary>
		public static string postBack(HttpClient c, string page, string target, string playList, string genre)
		{
			string[] keys = {"__VIEWSTATE", "__EVENTVALIDATION"};
			System.Collections.Generic.Dictionary<string, string> form = new System.Collections.Generic.Dictionary<string, string>();
			foreach(string k in keys)
				form[k] = Regex.Match(page, "id=\"" + k + "\" value=\"([^\"]*)\"").Groups[1].Value;
			// WebForms reads __EVENTTARGET to decide which dropdown's change handler runs.
			form["__EVENTTARGET"] = target;
			form["__EVENTARGUMENT"] = "";
			form["PlayListSelect"] = playList;
			form["GenreSelect"] = genre;
			return body(c.PostAsync("WebForm1.aspx", new FormUrlEncodedContent(form)).Result);
		}

		/// <summary>
		/// id のドロップダウンの値を順に返す
		/// </summary>
		public static string[] options(string page, string id)
		{
			// The lazy match stops at the first </select> after the id, and Singleline lets it
			// span lines. An absent id yields an empty array.
			string select = Regex.Match(page, "id=\"" + id + "\">(.*?)</select>", RegexOptions.Singleline).Groups[1].Value;
			MatchCollection m = Regex.Matches(select, "value=\"([^\"]*)\"");
			string[] ret = new string[m.Count];
			for(int i = 0 ; i < m.Count ; i++) ret[i] = m[i].Groups[1].Value;
			return ret;
		}

		static string findRoot()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while(!File.Exists(Path.Combine(dir, "start.sh"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			return dir;
		}

		public void Dispose()
		{
			// Sends SIGTERM to the bash process, then waits up to 20 s for it to exit before
			// deleting the copy.
			Process.Start("kill", "-TERM " + process.Id).WaitForExit();
			process.WaitForExit(20000);
			if(copied) Directory.Delete(site, true);
		}
	}
}
