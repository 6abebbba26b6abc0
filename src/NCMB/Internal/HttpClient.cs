using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
#if UNITY_WEBGL && !UNITY_EDITOR
using NCMB.JSLibExtention;
#endif

namespace NCMB.Internal
{
	///通信種別指定用enum.
	enum ConnectType
	{
		GET,POST,PUT,DELETE
	}
}

namespace NCMB
{
	/// <summary>
	/// HttpClientが返答された際に呼ばれるコールバックメソッド.
	/// </summary>
	/// <param name="statusCode">ステータスコード.</param>
	/// <param name="responseData">取得したデータ.</param>
	/// <param name="e">Exception eが発生した情報.</param>
	internal delegate void HttpClientCallback(int statusCode,string responseData,NCMBException e);

	/// <summary>
	/// HttpClientが返答された際に呼ばれるコールバックメソッド.
	/// </summary>
	/// <param name="statusCode">ステータスコード.</param>
	/// <param name="responseData">取得したデータ.</param>
	/// <param name="e">Exception eが発生した情報.</param>
	internal delegate void HttpClientFileDataCallback(int statusCode,byte[] responseData,NCMBException e);
}
