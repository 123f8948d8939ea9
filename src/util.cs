using System;

namespace jukebox
{
	/// <summary>
	/// String　に対する要求がむやみやたらと多いので、static でユーティリティクラスを作った
	/// </summary>
	public class util
	{

		#region コンストラクタ
		private util(){}
		#endregion

		#region メソッド

		/// <summary>
		/// 渡されたファイル名から　拡張子を除去したものを返す
		/// </summary>
		/// <param name="fileName">拡張子を除去するファイル名</param>
		/// <returns>拡張子を除去した値</returns>
		public static string getFileBody(string fileName){

			//拡張子がないならばそのまま返す
 			if(fileName.LastIndexOf(".") <= 0){
				return fileName;
			}

			return fileName.Substring(0 , fileName.LastIndexOf("."));
		}

        

		#endregion


	}
}
