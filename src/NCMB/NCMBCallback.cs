using System.Collections.Generic;

namespace NCMB
{

	/// <summary>
	/// サーバーとの通信完了時の処理を行うためのデリゲート.
	/// </summary>
	/// <param name="error">通信エラーの情報</param>
	public delegate void NCMBCallback(NCMBException error);

	/// <summary>
	/// サーバーとの通信完了時の処理を行うためのデリゲート.
	/// </summary>
	/// <param name="obj">要求して得られた結果</param>
	/// <param name="error">通信エラー情報</param>
	public delegate void NCMBGetCallback<T>(T obj,NCMBException error);

	/// <summary>
	/// サーバーとの通信完了時の処理を行うためのデリゲート.
	/// </summary>
	/// <param name="objects">クエリで要求して得られた結果</param>
	/// <param name="error">通信エラー情報</param>
	public delegate void NCMBQueryCallback<T>(List<T> objects,NCMBException error);

	/// <summary>
	/// サーバーとの通信完了時の処理を行うためのデリゲート.
	/// </summary>
	/// <param name="count">要求して得られた結果</param>
	/// <param name="error">通信エラー情報</param>
	public delegate void NCMBCountCallback(int count,NCMBException error);

	/// <summary>
	/// サーバーとの通信完了時の処理を行うためのデリゲート.
	/// </summary>
	/// <param name="data">要求して得られた結果</param>
	/// <param name="error">通信エラー情報</param>
	public delegate void NCMBGetFileCallback(byte[] data,NCMBException error);

	/// <summary>
	/// スクリプト実行時のサーバーとの通信完了時の処理を行うためのデリゲート.
	/// </summary>
	/// <param name="data">要求して得られた結果</param>
	/// <param name="error">通信エラー情報</param>
	public delegate void NCMBExecuteScriptCallback (byte[] data,NCMBException error);
}
