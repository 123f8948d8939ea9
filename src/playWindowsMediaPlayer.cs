using System.Xml.XPath;

using System.Text;

namespace jukebox
{
	/// <summary>
	/// WindowsMediaPlayerの再生に必要な情報を出力
	/// </summary>
	public class playWindowsMediaPlayer : IPlayType
	{
		//コンテントタイプを返す
		public string getContentType()
		{
			return "video/x-ms-asf";
		}
		
		//使われるプロトコル
		public string getProtocol()
		{
			return "mms://";
		}

		//必要なデータを取得
		public string getMetaData( string serverPath, clip[] clipList )
		{

			//turn the array lists into mms files
			StringBuilder retVal = new StringBuilder();
			retVal.Append("<ASX VERSION=\"3.0\">");
			retVal.Append("<Title>Demo jukebox</Title>");
			for(int i = 0 ; i < clipList.Length ; i++){
				clip c = clipList[i];
				retVal.Append("<Entry>");
				// Paths are put into the Href attribute without escaping. A quote or ampersand in
				// a path breaks the XML.
				retVal.Append("<Ref Href=\"" + getProtocol() + serverPath + c.fileName + "\"/>");
				retVal.Append("</Entry>");
			}
			retVal.Append("</ASX>");
			return retVal.ToString();
		}

	}
}
