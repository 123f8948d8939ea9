/*
 * Produces a RealOne metafile: plain text with one rtsp URL per line, made from the protocol, the
 * host and each clip's fileName.
 */
using System;
using System.Xml.XPath;

using System.Text;

namespace jukebox
{
	/// <summary>
	/// RealOne用の再生ファイルを吐き出す
	/// </summary>
	public class playRealOne : IPlayType
	{
		public string getContentType()
		{
			return "audio/x-pn-realaudio";
		}

		public string getProtocol()
		{
			return "rtsp://";
		}

		public string getMetaData( string serverPath, clip[] clipList )
		{
			StringBuilder retVal = new StringBuilder();
			for(int i = 0 ; i < clipList.Length ; i++){
				clip c = clipList[i];
				retVal.Append(getProtocol() + serverPath + c.fileName + "\n");
			}
			return retVal.ToString();
		}




		/// ！！！はっきりしいないが、ライブ配信のときにまずい文字列があれば対策する準備をしておく
		private static string refEncode(string dat){
	
			 dat = dat.Replace("&", "&amp;");
			 dat = dat.Replace("\"", "&quot;");
			 dat = dat.Replace("'", "&apos;");
			 dat = dat.Replace("<", "&lt;");
			 dat = dat.Replace(">", "&gt;");

			
			return dat;
		}

	}
}
