/*
 * Reads and writes device settings as JSON over plain HTTP at the address and port taken from the
 * app settings. All three calls share the static client and block on .Result, so each call holds
 * the calling thread until the reply arrives or the timeout expires. Initialize replaces the
 * client with one that sends the fixed user-agent and gives up after 10 seconds. Until Initialize
 * runs, the calls use the client created at field initialization, which has neither setting.
 * Failures come back as null or false rather than as exceptions, and a missing or non-numeric port
 * setting makes int.Parse throw when the class is first used.
 */
using LansaNo.LinkTime.Tools.LinkTimeSetupTool.Entity;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Text;

namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool.Models
{
    /// <summary>
    /// Clientクラス(LINK-TIME)
    /// </summary>
    internal class DeviceClient
    {
        #region メンバ変数定義

        /// <summary>
        /// HttpClientクラスのインスタンス生成
        /// </summary>
        private static HttpClient httpClient = new HttpClient();

        #endregion

        #region 定数定義

        /// <summary>
        /// LINK-TIMEのIPアドレス
        /// </summary>
        private static readonly string DeviceIpAddress = ConfigurationManager.AppSettings["DeviceIpAddress"];

        /// <summary>
        /// LINK-TIMEのポート番号
        /// </summary>
        private static readonly int DeviceHttpPort = int.Parse(ConfigurationManager.AppSettings["DeviceHttpPort"]);

        /// <summary>
        /// リクエストタイムアウト秒数
        /// </summary>
        private const int RequestTimeoutSec = 10;

        /// <summary>
        /// リクエストのユーザーエージェント
        /// </summary>
        private const string RequestUserAgent = "Mozilla/5.0 (Linux; Android 8.0.0; SHV41 Build/S1230; wv) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Chrome/73.0.3683.90 Mobile Safari/537.36 jp.co.lansano.elapp";

        #endregion

        #region パブリック メソッド

        /// <summary>
        /// サーバと通信できるように初期化
        /// </summary>
        public static void Initialize()
        {
            // Calling Initialize again disposes the previous client. Because disposeHandler is
            // true, its handler and the cookies that handler held are disposed with it.
            if (httpClient != null)
            {
                httpClient.Dispose();
            }

            // HttpClientクラスのインスタンス生成（初期化）
            httpClient = new HttpClient(new HttpClientHandler() { UseCookies = true }, true);

            // リクエストのユーザーエージェントを設定
            httpClient.DefaultRequestHeaders.Remove("User-Agent");
            // Remove runs before Add so repeated setup cannot leave two User-Agent values on the
            // default headers.
            httpClient.DefaultRequestHeaders.Add("User-Agent", RequestUserAgent);

            // リクエストのタイムアウト秒数を設定
            httpClient.Timeout = TimeSpan.FromSeconds(RequestTimeoutSec);
        }

        /// <summary>
        /// LINK-TIMEから端末データ（JSON）を取得
        /// </summary>
        public static DeviceData QueryDeviceData()
        {
            // The bare catch turns every failure into null. That covers a timeout or network error
            // wrapped by .Result and a body the serializer cannot read. A caller therefore cannot
            // tell a failure apart from a non-200 reply.
            try
            {
                // URIビルダークラスのインスタンスを生成
                var uriBuilder = new UriBuilder();
                // リクエストアドレスを設定
                uriBuilder.Host = DeviceIpAddress;
                // リクエストアドレスのポート番号を設定
                uriBuilder.Port = DeviceHttpPort;
                // リクエストのスキーマを設定
                uriBuilder.Scheme = "http";
                // リクエストのパスを設定
                uriBuilder.Path = "/";

                // HTTPレスポンスゲット
                var httpResponseMessage = httpClient.GetAsync(uriBuilder.Uri, HttpCompletionOption.ResponseContentRead).Result;
                // HTTPレスポンスが成功(200)のとき
                if (httpResponseMessage != null && httpResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    // The return inside the using block runs only after ReadObject has consumed
                    // the stream, so disposing the response afterwards does not cut the read
                    // short.
                    using (httpResponseMessage)
                    {
                        // レスポンスの内容からストリームを取得
                        var stream = httpResponseMessage.Content.ReadAsStreamAsync().Result;
                        // DataContractJsonSerializerにより、JsonのストリームからJsonの内容を取得
                        return new DataContractJsonSerializer(typeof(DeviceData)).ReadObject(stream) as DeviceData;
                    }
                }

                // A non-200 reply skips the using block above, so its response is disposed here
                // instead.
                httpResponseMessage?.Dispose();
                return null;
            }
            catch
            {
                // The exception is discarded, so no detail of the failure reaches the caller.
                return null;
            }
        }

        /// <summary>
        /// LINK-TIMEへ端末データ（JSON）を送信
        /// </summary>
        public static bool UploadDeviceData(DeviceData deviceData)
        {
            // Any exception, whether from serializing deviceData or from the request, ends as
            // false.
            try
            {
                // URIビルダークラスのインスタンスを生成
                var uriBuilder = new UriBuilder();
                // リクエストアドレスを設定
                uriBuilder.Host = DeviceIpAddress;
                // リクエストアドレスのポート番号を設定
                uriBuilder.Port = DeviceHttpPort;
                // リクエストのスキーマを設定
                uriBuilder.Scheme = "http";
                // リクエストのパスを設定
                uriBuilder.Path = "/";

                // DataContractJsonSerializerにより、Jsonの内容からJsonのストリームを生成
                string requestJson;
                // The JSON is built in memory first so it can be sent as a UTF-8 string with an
                // explicit application/json content type.
                using (var stream = new MemoryStream())
                {
                    using (var streamReader = new StreamReader(stream))
                    {
                        // The serializer writes UTF-8, which matches the encoding the StreamReader
                        // uses by default.
                        new DataContractJsonSerializer(typeof(DeviceData)).WriteObject(stream, deviceData);
                        // Writing leaves the position at the end of the stream. Without this
                        // rewind, ReadToEnd would return an empty string and an empty body would
                        // be posted.
                        stream.Position = 0;
                        requestJson = streamReader.ReadToEnd();
                    }
                }

                // StringContentクラスにより、Jsonの内容から文字列コンテンツを生成
                using (var content = new StringContent(requestJson, Encoding.UTF8, "application/json"))
                // HTTPレスポンスゲット
                using (var httpResponseMessage = httpClient.PostAsync(uriBuilder.Uri, content).Result)
                {
                    // HTTPレスポンスが成功(200)のとき
                    if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
                    {
                        // Only status 200 counts as success. For example, a 204 reply falls
                        // through and returns false.
                        return true;
                    }

                    return false;
                }
            }
            catch
            {
                // A timeout also lands here, after at most the 10 seconds set by Initialize.
                return false;
            }
        }

        /// <summary>
        /// LINK-TIMEからアクセスポイント一覧（JSON）を取得
        /// </summary>
        public static SsidList QuerySsidList()
        {
            // The request and error handling match QueryDeviceData, except for the "/ssids" path
            // and the SsidList result type.
            try
            {
                // URIビルダークラスのインスタンスを生成
                var uriBuilder = new UriBuilder();
                // リクエストアドレスを設定
                uriBuilder.Host = DeviceIpAddress;
                // リクエストアドレスのポート番号を設定
                uriBuilder.Port = DeviceHttpPort;
                // リクエストのスキーマを設定
                uriBuilder.Scheme = "http";
                // リクエストのパスを設定
                uriBuilder.Path = "/ssids";

                // HTTPレスポンスゲット
                var httpResponseMessage = httpClient.GetAsync(uriBuilder.Uri, HttpCompletionOption.ResponseContentRead).Result;
                // HTTPレスポンスが成功(200)のとき
                if (httpResponseMessage != null && httpResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    using (httpResponseMessage)
                    {
                        // レスポンスの内容からストリームを取得
                        var stream = httpResponseMessage.Content.ReadAsStreamAsync().Result;
                        // DataContractJsonSerializerにより、JsonのストリームからJsonの内容を取得
                        return new DataContractJsonSerializer(typeof(SsidList)).ReadObject(stream) as SsidList;
                    }
                }

                // Disposes a non-200 response, which never reaches the using block.
                httpResponseMessage?.Dispose();
                return null;
            }
            catch
            {
                // Failures return null here, just as a non-200 reply does.
                return null;
            }
        }

        #endregion
    }
}
