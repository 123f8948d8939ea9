/*
 * Reads three appSettings once at application start and keeps them in application state for the
 * pages to read on each request. These are the playlist folder path, the player output object and
 * the streaming host. Only the value "WMT" selects the Windows Media output; a missing or any
 * other Player value falls back to RealOne.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace jukebox
{
	/// <summary>
	/// アプリケーション初期化
	/// </summary>
	public class Global : System.Web.HttpApplication
	{
		#region 

		public Global()
		{
			InitializeComponent();
		}	
		

		//アプリケーション開始時
		protected void Application_Start(Object sender, EventArgs e)
		{
			//PlayListFolderName：接続するプレイリストを含むフォルダのパスを設定
			string playListFolder = System.Configuration.ConfigurationSettings.AppSettings["PlayListFolderName"];

			// An empty string here tells the pages to use the site's own playList folder through
			// Server.MapPath.
			if(playListFolder != null && !playListFolder.Equals(""))
				Application["PlayListFilePath"] = playListFolder;
			else
				Application["PlayListFilePath"] = "";


			//考えられる再生形式：RealOne,WMT
			IPlayType playType ;
			string player = System.Configuration.ConfigurationSettings.AppSettings["Player"];
			if(player == null || player.Equals("RealOne")) playType = new playRealOne();
			else if(player.Equals("WMT")) playType = new playWindowsMediaPlayer();
			else playType = new playRealOne();


			//playTypeはWMTかRealOneのどちらかです
			Application["PlayType"] = playType;

			//ストリーミングサーバ名(IPアドレスでもＯＫ)
			string streamingURL = System.Configuration.ConfigurationSettings.AppSettings["StreamingServerURL"];
			// Stored as empty rather than null because the pages call Equals on this value and use
			// the request's own host when it is empty.
			if(streamingURL == null) streamingURL = "";

			Application["StreamingURL"] = streamingURL;
				

		}
 
		protected void Session_Start(Object sender, EventArgs e)
		{
		}

		protected void Application_BeginRequest(Object sender, EventArgs e)
		{
		}

		protected void Application_EndRequest(Object sender, EventArgs e)
		{ 
		}

		protected void Application_AuthenticateRequest(Object sender, EventArgs e)
		{
		} 

		protected void Application_Error(Object sender, EventArgs e)
		{
		}

		protected void Session_End(Object sender, EventArgs e)
		{
		}

		protected void Application_End(Object sender, EventArgs e)
		{
		}
		#endregion

		#region Web フォーム デザイナで生成されたコード 
		private void InitializeComponent()
		{    
		}
		#endregion
	}
}
