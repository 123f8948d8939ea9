using System;
namespace jukebox
{
	/// <summary>
	/// MetaDataを出力することに対するクラス
	/// </summary>
	public interface IPlayType
	{
		//この３つのメソッドさえ実装すればＯＫ 
		
		//戻り値は コンテントタイプ
		String getContentType();

		//戻り値は 各プレイヤで使われる名称
		String getProtocol();

		//戻り値は  文字列化されたメタデータ（各プレイヤによって出力は異なる）
		String getMetaData(String serverPath ,  clip[] clipList);

	}
}
