namespace jukebox
{
	/// <summary>
	/// 一曲分のクラスです。
	/// </summary>
	public class clip
	{

		#region field
		private int _index;
		private string _originalFileName;

		private string _fileName;
		private string _title;
		private string _album;
		private string _artist;
		private string _genre;

		#endregion

		#region インスタンス構築
		/// <summary>
		/// 空のインスタンスを生成
		/// </summary>
		public clip() 
		{
			// The empty constructor sets fileName to empty, which leaves OriginalFileName null
			// until it is assigned.
			this._fileName = "";
			this._index = 0;
		}

		/// <summary>
		/// 曲のURLを渡し、インスタンスを構築
		/// </summary>
		/// <param name="originalFileName">曲のURL</param>
		public clip(string originalFileName) 
		{
			this.OriginalFileName = originalFileName;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 正規化したオリジナルのURLを返す
		/// </summary>
		public string fileName 
		{
			get { return _fileName; }
		}

		/// <summary>
		/// プレイリスト上の鳴らす順番を示すインデックスを取得/設定
		/// </summary>
		public int index 
		{
			get { return _index; }
			set { this._index = value; }
		}

		/// <summary>
		/// 曲のタイトルを取得
		/// </summary>
		public string title 
		{
			get { return this._title; }
			set { this._title = value; }
		}

		/// <summary>
		/// 収録アルバムを取得
		/// </summary>
		public string album 
		{
			get { return this._album; }
			set { this._album = value; }
		}

		/// <summary>
		/// アーティスト名を取得
		/// </summary>
		public string artist
		{
			get { return this._artist; }
			set { this._artist = value; }
		}

		/// <summary>
		///  ジャンル名を取得/設定
		/// </summary>
		public string genre 
		{
			get { return this._genre; }
			set { this._genre = value; }
		}

		/// <summary>
		///  プレイリストに格納されているオリジナルのURLを取得/設定
		/// </summary>
		public string OriginalFileName
		{
			get{return this._originalFileName;}
			set
			{
				this._originalFileName = value;
				// Setting the original name always recomputes fileName, so the two stay in step.
				this._fileName = getURLPart(value);
			}
		}

		#endregion

		#region メソッド
		/// <summary>
		/// ファイル名からWMPに格納できるフォーマットに変換
		/// </summary>
		/// <param name="fileName">変換対象のファイル名</param>
		/// <returns>変換後のファイル名</returns>
		private string getURLPart (string fileName)
		{
			// Backslashes become forward slashes first, so a Windows path and a URL are cut the
			// same way.
			string tmp = fileName.Replace(@"\","/");
			// Keeps everything from the first slash on, e.g. "C:\music\a.rm" gives "/music/a.rm".
			// A bare file name with no slash gets one in front, e.g. "a.rm" gives "/a.rm".
			int pos = tmp.IndexOf("/");
			return (pos < 0) ? "/" + tmp : tmp.Substring(pos);

		}
		#endregion

	}
}
