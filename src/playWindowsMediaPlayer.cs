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
				// The URL is escaped so that a quote, ampersand or angle bracket in a path keeps the XML valid.
				retVal.Append("<Ref Href=\"" + System.Security.SecurityElement.Escape(getProtocol() + serverPath + c.fileName) + "\"/>");
				retVal.Append("</Entry>");
			}
			retVal.Append("</ASX>");
			return retVal.ToString();
		}

	}
}
