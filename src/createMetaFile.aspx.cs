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
	using System;

	/// <summary>
	///	mmsファイルを保ずるページ
	/// メディアプレイヤに渡すための　ＵＲＬ　を作る
	/// </summary>
	public class createMetaFile : System.Web.UI.Page
	{
		#region field
		private playList playListObject;
		private System.String[] playListFile;
		private System.String genreName;		
		#endregion

		#region メソッド
		/// <summary>
		/// 再生を要求されたのでＭｅｔａファイルを渡す
		/// 	引数はここからはとれない
		///  *************************  渡される引数の仕様  ************************
		/// パラメータ    判定   具体例   説明
		/// genre          必須   ALL     ジャンル（ALLの場合は全部）
		/// random         任意   false   ランダムに再生するか（trueの場合はランダム再生）
		/// index          任意   3       アルバム選択時のアルバムのインデックスを渡します
		///                               genreがALLでもアルバムを選択できます
		/// playListIndex　 必須   2       再生するプレイリストのインデックス
		///  **************************************************************************
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//Setting playlist condition .
			IPlayType playType = (IPlayType)Application["PlayType"];
			Response.Expires = 0;
			Response.Buffer = true;
			Response.Clear();
			// 出力時のエンコードは特に指定しない
			Response.Charset = "";
			Response.ContentType = playType.getContentType();

			//ｍｍｓアドレスを作る
			//まずホストを決める
			System.String host;
			if( ((System.String)Application["StreamingURL"]).Equals("") ){
				host = Request.Url.Host;
			}else{
				host = (System.String)Application["StreamingURL"];
			}
			
			//インデックス（選択したアルバムのインデックス）
			System.Int32 index = 0;
			System.Boolean flgGetIndex;
			try{
				// Without a parseable index the request plays every matching clip.
				index = System.Int32.Parse(Request.QueryString["index"]);
				flgGetIndex = true;
			}catch{
				flgGetIndex = false;
			}

			//ランダムフラグ
			System.String strRandom = Request.QueryString["random"];
			// Only the exact lowercase "true" turns on shuffle.
			System.Boolean flgRandom = ( strRandom == null) ? false : strRandom.Equals("true");

			//ジャンル
			System.String genre = Request.QueryString["genre"];

			//プレイリストインデックス
			System.Int32 playListIndex = System.Int32.Parse(Request.QueryString["playListIndex"]);

			//プレイリストオブジェクト作成
			System.String folderPath = (System.String)Application["PlayListFilePath"];

			//フォルダ指定がなければ、現フォルダ下のplayListフォルダに設定する
			if(folderPath.Equals("") ){
				folderPath = Server.MapPath("playList");
			}

			//プレイリストオブジェクトを作成
			playListFactory.makeList(folderPath ,ref playListFile , playListIndex , ref playListObject);
					
			//セッション変数の作成
			Session["playListFile"] = playListFile;
			Session["playList"] = playListObject;

			// The session is written before this check, so a failed load still replaces the stored
			// playlist with null.
			if(playListFile == null || playListFile.Length == 0){
				Response.Redirect("error.aspx?errcode=1" , true);
			}

			//***********ローカル変数用のクエリ取得とメタファイル作成
			if(genre != null){
				genreName =genre ;
				playListObject.setGenre(genreName);

				System.Collections.ArrayList 	albumList = playListObject.albumList;
				System.Collections.ArrayList 	clipList = playListObject.clipList;
				
				// An index outside the album list (or an empty list) selects no album, so the
				// metafile then holds no clips.
				System.String albumName = (index >= 0 && index < albumList.Count) ? ((clip)albumList[index]).album : null;
				System.Collections.ArrayList tmpList = new System.Collections.ArrayList();
				foreach(clip c in clipList){
					//アルバム選択ならアルバム名に一致
					if( flgGetIndex && (c.album != albumName) ) continue;
					tmpList.Add(c);
				}
				clip[] clipList2 = new clip[tmpList.Count];
				// Positions into tmpList, in order or shuffled, so every selected clip appears
				// exactly once.
				int[] indArr = getIndexArray(tmpList.Count , flgRandom);
				for(int i = 0 ; i < indArr.Length ; i++){
					clipList2[i] = (clip)tmpList[indArr[i]];
				}
				
				//メタファイル作成
 				Response.Write(playType.getMetaData(host , clipList2));
			}
		}

		/// <summary>
		/// 配列のインデックス番号を作成
		/// flgRandomizeがTrueの場合はランダムに並んでいる
		/// </summary>
		/// <param name="maxIndex">要素数</param>
		/// <param name="flgRandomize">Trueの場合はランダムに並べる</param>
		 private int[] getIndexArray(int maxIndex , bool flgRandomize){
			int[] retVal = new int[maxIndex];
			for(int i = 0 ; i < retVal.Length ; i++) retVal[i] = i;
			if( !flgRandomize ) return retVal;
			System.Random rnd = new Random();
			int rndInd;
			int tmp;
			for(int i = 0 ; i < maxIndex ; i++){
				// The swap target is drawn over the whole array, not just the remaining part, so
				// not every ordering is equally likely. With a count of 0 the loop never runs, so
				// the modulo never divides by zero.
				rndInd = rnd.Next(int.MaxValue) % maxIndex;
				tmp = retVal[i];
				retVal[i] = retVal[rndInd];
				retVal[rndInd] = tmp;
			}
			return retVal;
		}

		#endregion

		#region Web フォーム デザイナで生成されたコード 

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///	デザイナ サポートに必要なメソッドです。
		/// 　このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion
	}
}
