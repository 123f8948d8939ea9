/*
 * Genre and album browsing page. On first load it builds or restores the session's playlist, fills
 * the playlist and genre drop-downs, and binds the album list to the repeater. Choosing a genre
 * refilters the current playlist object. Choosing another playlist rebuilds it through
 * playListFactory and rebinds the genre list. Playlist state is carried between requests in
 * session, and a missing or empty playlist folder sends the user to error.aspx with code 1.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Xml.XPath;


namespace jukebox
{
	/// <summary>
	/// ジャンル一覧を表示するページ
	/// </summary>
	public class WebForm1 : System.Web.UI.Page
	{
		#region フィールド
		protected System.Web.UI.WebControls.Repeater Repeater1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.DropDownList GenreSelect;
		protected System.Web.UI.WebControls.DropDownList PlayListSelect;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		public int playListNum;
		public string genreName;
		playList playListObject;
		System.String[] playListFile;
		#endregion

		#region public
		#endregion

		#region override 

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.PlayListSelect.SelectedIndexChanged += new System.EventHandler(this.PlayListSelect_SelectedIndexChanged);
			this.GenreSelect.SelectedIndexChanged += new System.EventHandler(this.GenreSelect_SelectedIndexChanged);
			this.Repeater1.ItemCommand += new System.Web.UI.WebControls.RepeaterCommandEventHandler(this.Repeater1_ItemCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion

		#region メソッド
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//ポストバックでない場合プレイリストを選択しインデックスを初期化
			if(this.IsPostBack == false) playListNum = 0;
			

			// On a new session playListNum is still 0 whether or not this is a postback, so the
			// first .RMP file in the folder is loaded; later requests take the session copies
			// instead.
			if(this.Session.IsNewSession){
				System.String folderPath = (string)Application["PlayListFilePath"];
				if(folderPath.Equals("") ) folderPath = Server.MapPath("playList");

			//プレイリストの初期化
				playListFactory.makeList(folderPath , ref playListFile , playListNum , ref playListObject);
			//セッション変数作成
				Session["playListFile"] = playListFile;
				Session["playList"] = playListObject;
				
			}else{
				playListFile = (string[])Session["playListFile"];
				playListObject = (playList)Session["PlayList"];
			}

			//プレイリストが存在しない場合はエラーを表示する
			if(playListFile == null || playListFile.Length == 0){
				// Redirect with true ends the request, so the binding below never runs without a
				// playlist.
				Response.Redirect("error.aspx?errcode=1" , true);
			}


			////データの作成とデータバインド
			//ポストバックでない場合ジャンルを初期化
			if(this.IsPostBack == false){
				//ジャンル一覧、アルバム一覧の取得
				genreName = "ALL";
				ArrayList albumList = playListObject.albumList;
				ArrayList genreList = playListObject.getGenre();
				
				// The drop-down shows names without their extension, e.g. "rock.RMP" appears as
				// "rock". Its positions match playListFile, so its SelectedIndex can be used as
				// playListNum.
				string[] fileName = new string[playListFile.Length];
				for(int i =0 ; i < playListFile.Length ; i++)
					fileName[i] = util.getFileBody(playListFile[i]);


				//ドロップダウンリストデータバインド
				PlayListSelect.DataSource = fileName;
				PlayListSelect.DataBind();
				
				// getGenre puts ALL first, so the default selection matches the unfiltered album
				// list bound below.
				GenreSelect.DataSource = genreList;
				GenreSelect.DataBind();
				//リピータ－のデータバインド
				Repeater1.DataSource = albumList;
				Repeater1.DataBind();
			 }
			
		}
		#endregion

		#region イベント
		/// <summary>
		/// ジャンル変更時にプレイリストの作り直しとリストの表示更新
		/// </summary>
		public void GenreSelect_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//選択されたジャンルを取得
			string selectVal = GenreSelect.SelectedItem.Value;
			//選択されたプレイリストを取得
			playListNum = PlayListSelect.SelectedIndex;

			if(selectVal == null) return;

			//ジャンルを選択したらジャンル名を設定してアルバム一覧を再作成する
			genreName = selectVal;
			// setGenre rebuilds albumList and clipList on the playlist object, so the lists must
			// be read after this call.
			playListObject.setGenre(genreName);
			ArrayList albumList = playListObject.albumList;
			//データバインド
			Repeater1.DataSource = albumList;
			Repeater1.DataBind();
		}

		/// <summary>
		/// 変更で新規プレイリストオブジェクトの作成とリスト更新
		/// </summary>
		private void PlayListSelect_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			playListNum = PlayListSelect.SelectedIndex;
			// A newly chosen playlist starts unfiltered, and its own genres replace the old
			// drop-down entries.
			genreName = "ALL";

			System.String folderPath = (string)Application["PlayListFilePath"];

			//フォルダコードがなければフォルダを選定
			if(folderPath.Equals("") ) folderPath = Server.MapPath("playList");

			//プレイリストを作る
			playListFactory.makeList(folderPath , ref playListFile , playListNum , ref playListObject);
			
			//プレイリストの作り直しによるセッション変数の更新
			Session["playListFile"] = playListFile;
			// The session is updated so that later requests read the newly chosen file and its
			// playlist.
			Session["PlayList"] = playListObject;

			//アルバム一覧の作成
			ArrayList albumList = playListObject.albumList;
			//ジャンル一覧を作る
			ArrayList genreList = playListObject.getGenre();

			//ジャンルリストのバインド
			GenreSelect.DataSource = genreList;
			GenreSelect.DataBind();

			//データバインド
			Repeater1.DataSource = albumList;
			Repeater1.DataBind();
		}

		private void Repeater1_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e)
		{
		}

		#endregion

	}
}
