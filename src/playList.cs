/*
 * Loads an .RMP playlist as Shift_JIS text, rewrites a bare XML declaration, escapes each
 * ampersand, and parses the result with external resolution turned off. setGenre selects TRACK
 * elements, optionally filtered by GENRE, and sorts them by ARTIST. It then fills clipList with
 * every match and albumList with the first clip of each album, numbered in order. getGenre returns
 * ALL followed by the distinct genres in sorted order. Both constructors call setGenre, so the two
 * lists are set before any caller reads them.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Xml.XPath;

using System.Text;
namespace jukebox
{
	/// <summary>
	/// Summary description for playList.
	/// </summary>
	public class playList
	{
		#region フィールド定義
		XmlDocument objXMLDoc;
		ArrayList _AlbumList;			//プロパティ（アルバムのリスト）
		ArrayList _ClipList;			//プロパティ（クリップのリスト）
		#endregion

		#region プロパティ
		///アルバム一覧取得（ジャンルでソートしたとき）
		public ArrayList albumList{
			get { return this._AlbumList; }
		}

		///クリップ一覧取得
		public ArrayList clipList{
			get { return this._ClipList; }
		}
		#endregion

		#region コンストラクタ
		//プレイリストから作る
		public playList (string filename){
			//ファイルの中身を取得
			string rmpStr = getFileText(filename);
			//シフトＪＩＳ、ＵＴＦ－８表記への置換
			string old = "<?xml version=\"1.0\"?>";
			// Only a declaration written exactly as version 1.0 with no other attributes is
			// rewritten; one that declares its own encoding is left as it is.
			string newStr = "<?xml version=\"1.0\" encoding=\"SJIS\" ?>";
			rmpStr = rmpStr.Replace(old , newStr);

			//プレイリスト中の＆を「&amp;」に置換
			rmpStr = refEncode(rmpStr);

			//xmlDoc作成
			objXMLDoc = new XmlDocument();
			// A null resolver stops LoadXml from fetching external DTDs or entities.
			objXMLDoc.XmlResolver = null;
			objXMLDoc.LoadXml(rmpStr);
			// An empty genre is handled like ALL, so a new playlist starts with every track.
			this.setGenre("");
		}
		
		//プレイリストとジャンルから作る
		public playList (string filename , string genre){
			//ファイルの中身を取得
			string rmpStr = getFileText(filename);

			//シフトＪＩＳ、ＵＴＦ－８表記への置換
			string old = "<?xml version=\"1.0\"?>";
			string newStr = "<?xml version=\"1.0\" encoding=\"SJIS\" ?>";
			rmpStr = rmpStr.Replace(old , newStr);

			//プレイリスト中の＆を「&amp;」に置換
			rmpStr = refEncode(rmpStr);

			//xmlDoc作成
			objXMLDoc = new XmlDocument();
			objXMLDoc.XmlResolver = null;
			objXMLDoc.LoadXml(rmpStr);
			this.setGenre(genre);
		}
		#endregion

		#region メソッド
	
		/// 指定したフォルダからプレイリスト一覧を取得
		 public static string[] getPlayListFiles(string directoryName){
			DirectoryInfo folderInfo = new DirectoryInfo(directoryName);
			string[] retStr = null;
			if(folderInfo.Exists){
				// Only names are returned, not full paths, and callers join them to the folder. A
				// missing folder gives null; an existing folder with no matches gives an empty
				// array.
				FileInfo[] rmplist = folderInfo.GetFiles("*.RMP");
				retStr = new String[rmplist.Length];
				for(int i = 0 ;i < rmplist.Length ; i++){
					retStr[i] = rmplist[i].Name;
				}
			}
			return retStr;
		}

		//指定したファイルをテキストとして取得
		//（１行ずつの改行で返す）
		private static string getFileText(string fileName){
			//文字ｍコードはシフトＪＩＳ
			StreamReader inTxt = new StreamReader( fileName, Encoding.GetEncoding("Shift_JIS") );
			string retStr = inTxt.ReadToEnd();
			inTxt.Close();
			return retStr;
		} 

		//プレイリストファイルに含まれている＆エンコード対策
		private static string refEncode(string dat){
			//＆は厳しいらしい
			dat = dat.Replace("&", "&amp;");

			return dat;
		}

		//XPath の文字列リテラルを作る
		private static string toXPathLiteral(string val){
			if(val == null) val = "";
			// Builds a quoted XPath literal for a genre. It uses single quotes if the value has
			// none, and double quotes if it has no double quote. Otherwise it splits the value
			// with concat, e.g. It's "x" becomes concat('It',"'",'s "x"').
			if(val.IndexOf("'") < 0) return "'" + val + "'";
			if(val.IndexOf("\"") < 0) return "\"" + val + "\"";
			return "concat('" + val.Replace("'", "',\"'\",'") + "')";
		}
		
		/*
		 * ジャンル名から　albumListとclipListの作成
		 * ここでプレイリストの引き当てを改めて行う
		 */
		public void setGenre (string genre){
			//アルバムリスト
			ArrayList albumList = new ArrayList();
			//クリップのリスト（シャッフル用）
			ArrayList clipList = new ArrayList();

			//アルバムＩＤ
			int genCnt = 0;
			//クエリ文字列の作成
			XPathNavigator navi = objXMLDoc.CreateNavigator();
			XPathExpression queryStr ;

			//ＡＬＬか空だったら全部持ってくる
			if(genre == "ALL" || genre == "" )
				queryStr = navi.Compile("//TRACK");
			else
				queryStr = navi.Compile("//TRACK[GENRE=" + toXPathLiteral(genre) + "]");

			//ソートして
			queryStr.AddSort("ARTIST" , XmlSortOrder.Ascending , XmlCaseOrder.None , "", XmlDataType.Text);
			XPathNodeIterator it = navi.Select(queryStr);		
			//取得した結果を分解してアルバムリストとクリップリストを作成する
			while(it.MoveNext()){
				XPathNavigator recordNavi = it.Current.Clone();
				clip c = new clip();
                
				//レコードは先頭要素の後に（タイトル，アルバム名，アーティスト，ジャンル，パス）という順に並んでいる
				recordNavi.MoveToFirstChild();
				// Children are read by position: the first is skipped, then title, album and
				// artist are taken, the fourth is passed over, and the fifth is used as the file
				// path.
				recordNavi.MoveToNext();
				c.title = recordNavi.Value;
				recordNavi.MoveToNext();
				c.album = recordNavi.Value;
				recordNavi.MoveToNext();
				c.artist = recordNavi.Value;
				recordNavi.MoveToNext();
				recordNavi.MoveToNext();
				// Setting OriginalFileName also derives fileName, the path used in stream URLs.
				c.OriginalFileName = recordNavi.Value;
				recordNavi.MoveToNext();

				bool matchFlag = false;
				// The first track seen for an album, in artist order, stands for that album.
				foreach(clip cc in albumList){
					if(cc.album == c.album){
						matchFlag = true;
					}
				}
				if(matchFlag == false){
					//表示アルバム用
					c.index = genCnt++;
					albumList.Add(c);
				}
				// Every matching track goes into clipList, including the ones chosen for
				// albumList, so the two lists share clip objects.
				clipList.Add(c);
			}
			this._AlbumList = albumList;
			this._ClipList = clipList;
		}


		//順番通りに並んだプレイリストを返す
		private ArrayList getPlayList(){
			ArrayList retList = new ArrayList();


			// Reads the fields by element name rather than by position, in document order,
			// numbering every track.
			XmlNodeList objNodelist = objXMLDoc.SelectNodes("//TRACK");
			int genCnt = 0;
			foreach(XmlNode node in objNodelist){
				clip c = new clip();
				c.index = genCnt++;
				c.title = node["TITLE"].InnerText;
				c.album = node["ALBUM"].InnerText;
				c.artist = node["ARTIST"].InnerText;
				c.OriginalFileName = node["FILENAME"].InnerText;
				retList.Add(c);
			}
			return retList;
		}

		/// <summary>
		/// genreで分類したAlbumリストを作る
		/// </summary>
		private ArrayList getAlbumList(string genre){

			ArrayList retList = new ArrayList();
			
			int genCnt = 0;
			XPathNavigator navi = objXMLDoc.CreateNavigator();

			XPathExpression queryStr ;
			if(genre == "ALL" || genre == "" ){
				queryStr = navi.Compile("//TRACK");
			}else{
				queryStr = navi.Compile("//TRACK[GENRE=" + toXPathLiteral(genre) + "]");
			}

			queryStr.AddSort("ARTIST" , XmlSortOrder.Ascending , XmlCaseOrder.None , "", XmlDataType.Text);
			XPathNodeIterator it = navi.Select(queryStr);
			
			while(it.MoveNext()){
				XPathNavigator recordNavi = it.Current.Clone();
				clip c = new clip();
                //アルバム一覧を作る
				recordNavi.MoveToFirstChild();
				recordNavi.MoveToNext();
				c.title = recordNavi.Value;
				recordNavi.MoveToNext();
				c.album = recordNavi.Value;
				recordNavi.MoveToNext();
				c.artist = recordNavi.Value;
				recordNavi.MoveToNext();
				recordNavi.MoveToNext();
				c.OriginalFileName = recordNavi.Value;
				recordNavi.MoveToNext();

				bool matchFlag = false;
				foreach(clip cc in retList){
					if(cc.album == c.album)
						matchFlag = true;
				}
				if(matchFlag == false){
					c.index = genCnt++;
					retList.Add(c);
				}
			}
			return retList;
		}
		



		//ジャンル一覧を返す
		public ArrayList getGenre(){
			ArrayList 	retVal = new ArrayList();
			// ALL goes first so the drop-down's first entry means every genre, and a GENRE value
			// of ALL is not listed twice.
			retVal.Add("ALL");

			int genCnt = 0;
			XPathNavigator navi = objXMLDoc.CreateNavigator();
			XPathExpression queryStr = navi.Compile("//TRACK");
			//ソートして
			queryStr.AddSort("GENRE" , XmlSortOrder.Ascending , XmlCaseOrder.None , "", XmlDataType.Text);
			XPathNodeIterator it = navi.Select(queryStr);

			while(it.MoveNext()){
				XPathNavigator recordNavi = it.Current.Clone();
				clip c = new clip();

				recordNavi.MoveToFirstChild();
				//タイトル
				recordNavi.MoveToNext();
				c.title = recordNavi.Value;
				//アルバム
				recordNavi.MoveToNext();
				c.album = recordNavi.Value;
				//アーティスト
				recordNavi.MoveToNext();
				c.artist = recordNavi.Value;
				//ジャンル
				recordNavi.MoveToNext();
				c.genre = recordNavi.Value;
				//ＵＲＬ
				recordNavi.MoveToNext();
				c.OriginalFileName = recordNavi.Value;
				recordNavi.MoveToNext();

				bool matchFlag = false;
				foreach(string s in retVal){
					if(s == c.genre){
						matchFlag = true;
					}
				}
				if(matchFlag == false){
					c.index = genCnt++;
					retVal.Add(c.genre);
				}
			}
			return retVal;
		}		
		#endregion
	}
}
