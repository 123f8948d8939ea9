/*
 * Lists the .RMP files in a folder and builds a playlist from the file at listNum. Both results
 * are returned through ref parameters.
 */
using System;
using System.Web;


namespace jukebox
{
	/// <summary>
	/// PlayListファクトリークラス
	/// 指定したディレクトリからPlayListのテキストを取得する
	/// </summary>
	public class playListFactory
	{
		public playListFactory()
		{
		}
		

		public static void makeList(string folderName 
			, ref string[] listFile 
			, int listNum 
			, ref playList listObject)
		{
			//プレイリストファイル作成
			listFile = playList.getPlayListFiles(folderName);
			
			//プレイリストを作る
			try{
				if(listFile.Length > 0){
					string fileStr = folderName + @"\" + listFile[listNum];
					listObject = new playList(fileStr);
				}else{
					listObject = null;
				}
			}catch(NullReferenceException){
				// A missing folder leaves listFile null, so its Length throws and control lands
				// here. Callers check listFile and redirect to the error page.
				listObject = null;
			}
		}
	}
}
