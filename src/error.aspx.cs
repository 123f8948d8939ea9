/*
 * Maps the errcode request value to a message through a lookup table and puts it in errMessage for
 * the page markup. A missing or unknown code gives a fallback message.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace jukebox
{
	/// <summary>
	/// エラー表示用WEBフォーム
	/// クエリ文字列：errcode をキーに、エラーを表示
	/// </summary>
	public class error : System.Web.UI.Page
	{
		#region field
		public System.String errMessage;
		#endregion
		#region メソッド
		private void Page_Load(object sender, System.EventArgs e)
		{
			//エラーコードからエラー文面を得る
			System.Collections.Hashtable errList = new System.Collections.Hashtable();
//　			コード追加時はここに記述
			errList.Add("1" , "プレイリストファイルが正常に読み込めませんでした。<BR><BR>要因１：Web.configファイル:PlayListFolderNameのパスの設定が間違っている。<BR>要因２：指定したパスに読み込み権限が与えられていない。<BR>要因３：設定されたパスの中にプレイリスト（拡張子RMP）が存在しない。");
			
			System.String searchVal = Request["errcode"];
			System.Object retVal = null;
			// Request[...] searches the query string, form, cookies and server variables. The null
			// check is needed because a Hashtable lookup with a null key throws.
			if(searchVal != null) retVal = errList[searchVal];
			if(retVal != null){
				errMessage = retVal as System.String;
			}else{
				errMessage = "該当するエラーが存在しません";
			}
		}
		#endregion
		#region Web フォーム デザイナで生成されたコード
		
		override protected void OnInit(EventArgs e)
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
