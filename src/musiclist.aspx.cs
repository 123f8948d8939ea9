/*
 * Track listing page for one album. It reads the genre, album index and playlist index from the
 * query string, reuses or builds the session playlist, and applies the genre filter. It then binds
 * every clip of the chosen album to the repeater. It also exposes the streaming host and the
 * player's protocol prefix so the markup can build playback links. A missing playlist redirects to
 * error.aspx with code 1.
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
	/// アルバムに収録されている曲一覧を表示
	/// ランダム再生，ＵＲＬの取得へのリンクあり
	/// </summary>
	public class musicList : System.Web.UI.Page
	{
		#region フィールド
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Repeater Repeater1;
		public int playListNum;
		public string genreName;
		public string protocol;
		public string serverPath;
		public int selectIndex;
		public string albumName;
		public string artistName;
		playList playListObject;
		System.String[] playListFile;
		#endregion


		#region メソッド
		private void Page_Load(object sender, System.EventArgs e)
		{

			//ＵＲＬ指定
			if( ((System.String)Application["StreamingURL"]).Equals("") ){
				// Links use the configured streaming host, or this site's host name when none is
				// set.
				serverPath = Request.Url.Host;
			}else{
				serverPath = (System.String)Application["StreamingURL"];
			}

			//プロトコル定義
			this.protocol = ((IPlayType)Application["PlayType"]).getProtocol();
	
			//　ジャンル，選択インデックス，プレイリストインデックスを取得

			System.String genre = Request.QueryString["genre"];
			// Int32.Parse throws when index or playListIndex is absent or not a number, so both
			// must be in the query string.
			selectIndex = System.Int32.Parse(Request.QueryString["index"]);
			playListNum = System.Int32.Parse(Request.QueryString["playListIndex"]);
			
			// playListNum chooses the file only on a new session; otherwise the session's playlist
			// is used whatever playListIndex says.
			if(this.Session.IsNewSession){
				//プレイリストの初期化
				System.String folderPath = (string)Application["PlayListFilePath"];
				if(folderPath.Equals("") ) folderPath = Server.MapPath("playList");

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
				Response.Redirect("error.aspx?errcode=1" , true);
			}

			//データの作成と、データバインド
			//ジャンル名取得
			if(genre != null){
				genreName =genre ;
				playListObject.setGenre(genreName);

				//アルバム一覧、アルバム名、アーティスト名を取得
				ArrayList albumList =playListObject.albumList;
				ArrayList clipList = playListObject.clipList;
				// selectIndex is an album position after the genre filter has run, so it must come
				// from the same genre list the caller showed.
				// An index outside the album list shows no album and no tracks.
				if(selectIndex >= 0 && selectIndex < albumList.Count){
					this.albumName = ((clip)albumList[selectIndex]).album;
					this.artistName = ((clip)albumList[selectIndex]).artist;
				}

				//　最後に表示クリップ一覧をつくり　バインド
				//　インデックスで指定したアルバムに当てはまるクリップを抽出し、表示する。
				ArrayList displayClipList = new ArrayList();
				foreach(clip c in clipList){
					// Matching is by album name, not by position, so every track of the album in
					// the filtered clip list is shown, in the artist-sorted order setGenre
					// produced.
					if( c.album != albumName ) continue;
					displayClipList.Add(c);
				}
				Repeater1.DataSource = displayClipList;
				Repeater1.DataBind();
			}
			
		}
		#endregion
		#region Web フォーム デザイナで生成されたコード

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}


		#endregion
	}
}
