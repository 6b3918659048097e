using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization.Json;

namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool.Models
{
    /// <summary>
    /// Clientクラス(LINK-TIME Cloud WebAPI)
    /// </summary>
    internal class WebApiClient
    {
        #region メンバ変数定義

        /// <summary>
        /// HttpClientクラスのインスタンス
        /// </summary>
        private static HttpClient httpClient;

        #endregion

        #region 定数定義

        /// <summary>
        /// LINK-TIME Cloud WEB API ホスト名
        /// </summary>
        private static readonly string WebApiHostName = ConfigurationManager.AppSettings["WebApiHostName"];

        /// <summary>
        /// LINK-TIME Cloud WEB API ポート番号
        /// </summary>
        private static readonly int WebApiPort = int.Parse(ConfigurationManager.AppSettings["WebApiPort"]);

        /// <summary>
        /// リクエストタイムアウト秒数
        /// </summary>
        private const int RequestTimeoutSec = 10;

        /// <summary>
        /// リクエストのユーザーエージェント
        /// </summary>
        private const string RequestUserAgent = "Mozilla/5.0 (Linux; Android 8.0.0; SHV41 Build/S1230; wv) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Chrome/73.0.3683.90 Mobile Safari/537.36 jp.co.lansano.elapp LansaNo.LinkTime.Tools.LinkTimeSetupTool";

        #endregion

        #region パブリック メソッド

        /// <summary>
        /// サーバと通信できるように初期化
        /// </summary>
        public static void Initialize()
        {
            // Both authentication methods use httpClient without a null check, so Initialize must
            // run before them. Otherwise they throw a NullReferenceException.
            if (httpClient != null)
            {
                httpClient.Dispose();
            }

            // HttpClientクラスのインスタンス生成（初期化）
            httpClient = new HttpClient(new HttpClientHandler() { UseCookies = true }, true);

            // リクエストのユーザーエージェントを設定
            httpClient.DefaultRequestHeaders.Remove("User-Agent");
            // Remove comes before Add so that only one User-Agent value is sent. This agent string
            // also carries the tool's own namespace name.
            httpClient.DefaultRequestHeaders.Add("User-Agent", RequestUserAgent);

            // リクエストのタイムアウト秒数を設定
            httpClient.Timeout = TimeSpan.FromSeconds(RequestTimeoutSec);
        }

        /// <summary>
        /// LINK-TIME Cloud WebAPI 認証（LINK-TIME Cloud アカウント）
        /// </summary>
        public static string AuthByMailAddress(string mailAddress, string password)
        {
            // Returns the value under "dummy" as a string only when the reply is 200 and "result"
            // parses as the integer 1. Every other reply returns null. A network error, a timeout
            // or a reply that does not parse is thrown to the caller, which shows it.
            try
            {
                // URIビルダークラスのインスタンスを生成
                var uriBuilder = new UriBuilder();
                // リクエストアドレスを設定
                uriBuilder.Host = WebApiHostName;
                // リクエストアドレスのポート番号を設定
                uriBuilder.Port = WebApiPort;
                // リクエストのスキーマを設定
                uriBuilder.Scheme = "https";
                // リクエストのパスを設定
                uriBuilder.Path = "/user/exists";

                // FormUrlEncodedContentクラスにより、FORM値のストリームを生成
                var content = new FormUrlEncodedContent(new Dictionary<string, string>() {
                    { "auth_kind", "1" },
                    { "sns_id", null },
                    { "mail_address", mailAddress },
                    { "password", password }
                });

                // HTTPレスポンスゲット
                var httpResponseMessage = httpClient.PostAsync(uriBuilder.Uri, content).Result;
                // A non-200 reply returns before the using block, so that response is disposed here.
                if (httpResponseMessage == null || httpResponseMessage.StatusCode != HttpStatusCode.OK)
                {
                    httpResponseMessage?.Dispose();
                    return null;
                }

                using (httpResponseMessage)
                {
                    // レスポンスの内容からストリームを取得
                    var stream = httpResponseMessage.Content.ReadAsStreamAsync().Result;
                    // DataContractJsonSerializerにより、JsonのストリームからJsonの内容を取得
                    var dictionary = new DataContractJsonSerializer(typeof(Dictionary<string, object>), new DataContractJsonSerializerSettings() { UseSimpleDictionaryFormat = true }).ReadObject(stream) as Dictionary<string, object>;

                    // キー[result]が存在しない場合はnullを返す
                    if (!dictionary.ContainsKey("result"))
                    {
                        return null;
                    }

                    // キー[result]のデータをint型に変換できない場合はnullを返す
                    if (int.TryParse(dictionary["result"].ToString(), out int result) == false)
                    {
                        return null;
                    }

                    // キー[result]の値が1以外の場合はnullを返す
                    if (result != 1)
                    {
                        return null;
                    }

                    // キー[dummy]が存在しない場合はnullを返す
                    if (!dictionary.ContainsKey("dummy"))
                    {
                        return null;
                    }

                    // A JSON null here throws inside ToString, and the caller receives that exception.
                    return dictionary["dummy"].ToString();
                }
            }
            catch (AggregateException ex)
            {
                // .Result wraps the request's own exception
                throw ex.GetBaseException();
            }
        }

        /// <summary>
        /// LINK-TIME Cloud WebAPI 認証（Google アカウント）
        /// </summary>
        public static string AuthByGoogle(string openId)
        {
            // This sends the same "/user/exists" request as AuthByMailAddress, with auth_kind "2"
            // and the openId in sns_id. It reads the reply and reports failures under the same
            // rules.
            try
            {
                // URIビルダークラスのインスタンスを生成
                var uriBuilder = new UriBuilder();
                // リクエストアドレスを設定
                uriBuilder.Host = WebApiHostName;
                // リクエストアドレスのポート番号を設定
                uriBuilder.Port = WebApiPort;
                // リクエストのスキーマを設定
                uriBuilder.Scheme = "https";
                // リクエストのパスを設定
                uriBuilder.Path = "/user/exists";

                // FormUrlEncodedContentクラスにより、FORM値のストリームを生成
                var content = new FormUrlEncodedContent(new Dictionary<string, string>() {
                    { "auth_kind", "2" },
                    { "sns_id", openId },
                    { "mail_address", null },
                    { "password", null }
                });

                // HTTPレスポンスゲット
                var httpResponseMessage = httpClient.PostAsync(uriBuilder.Uri, content).Result;
                // A non-200 reply returns before the using block, so that response is disposed here.
                if (httpResponseMessage == null || httpResponseMessage.StatusCode != HttpStatusCode.OK)
                {
                    httpResponseMessage?.Dispose();
                    return null;
                }

                using (httpResponseMessage)
                {
                    // レスポンスの内容からストリームを取得
                    var stream = httpResponseMessage.Content.ReadAsStreamAsync().Result;
                    // DataContractJsonSerializerにより、JsonのストリームからJsonの内容を取得
                    var dictionary = new DataContractJsonSerializer(typeof(Dictionary<string, object>), new DataContractJsonSerializerSettings() { UseSimpleDictionaryFormat = true }).ReadObject(stream) as Dictionary<string, object>;

                    // キー[result]が存在しない場合はnullを返す
                    if (!dictionary.ContainsKey("result"))
                    {
                        return null;
                    }

                    // キー[result]のデータをint型に変換できない場合はnullを返す
                    if (int.TryParse(dictionary["result"].ToString(), out int result) == false)
                    {
                        return null;
                    }

                    // キー[result]の値が1以外の場合はnullを返す
                    if (result != 1)
                    {
                        return null;
                    }

                    // キー[dummy]が存在しない場合はnullを返す
                    if (!dictionary.ContainsKey("dummy"))
                    {
                        return null;
                    }

                    return dictionary["dummy"].ToString();
                }
            }
            catch (AggregateException ex)
            {
                // .Result wraps the request's own exception
                throw ex.GetBaseException();
            }
        }

        #endregion
    }
}
