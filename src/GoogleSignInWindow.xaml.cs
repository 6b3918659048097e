/*
 * Signs a user in with a Google account inside an embedded browser and keeps the account's sub
 * claim. When the window loads, it builds an authorization request that asks for an ID token in
 * the URL fragment, taking the endpoint, client id and redirect address from app settings. Every
 * navigation is then watched, and the first one aimed at the redirect address is cancelled, its
 * token payload decoded, and the window closed. Callers read UserOpenId once the window has
 * closed.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Navigation;

namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool
{
    /// <summary>
    /// Google アカウントでのサインイン（OpenID Connect）
    /// </summary>
    public partial class GoogleSignInWindow : Window
    {
        /// <summary>
        /// Google が ID トークンを付けて戻すリダイレクト先
        /// </summary>
        private readonly string redirectUri = ConfigurationManager.AppSettings["GoogleRedirectUri"];

        public GoogleSignInWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The sub claim of the ID token. It stays null when the window is closed without signing
        /// in.
        /// </summary>
        public string UserOpenId { get; private set; }

        /// <summary>
        /// A fresh nonce is made on each load, so every opening of the window sends a different
        /// request.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 認可エンドポイントへ ID トークンを要求（nonce は毎回新しく生成）
            var uri = ConfigurationManager.AppSettings["GoogleAuthorizationEndpoint"]
                + "?client_id=" + Uri.EscapeDataString(ConfigurationManager.AppSettings["GoogleClientId"])
                + "&redirect_uri=" + Uri.EscapeDataString(redirectUri)
                + "&response_type=id_token&scope=openid&nonce=" + Guid.NewGuid().ToString("N");
            Browser.Navigate(new Uri(uri));
        }

        private void Browser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // Navigations to any other address, such as Google's own sign-in pages, go ahead
            // untouched.
            if (e.Uri == null || !e.Uri.AbsoluteUri.StartsWith(redirectUri))
            {
                return;
            }

            // リダイレクト先には遷移せず、フラグメントの id_token を取り出す
            e.Cancel = true;
            // Fragment keeps its leading '#', which is trimmed before splitting, so
            // "#id_token=a.b.c&x=y" gives "id_token=a.b.c" and "x=y".
            foreach (var parameter in e.Uri.Fragment.TrimStart('#').Split('&'))
            {
                if (parameter.StartsWith("id_token="))
                {
                    // The token is header.payload.signature; the payload is base64url JSON.
                    var payload = parameter.Substring("id_token=".Length).Split('.')[1].Replace('-', '+').Replace('_', '/');
                    // Base64 needs a length that is a multiple of four, so '=' pads the rest: a
                    // length of 10 gives (4 - 2) % 4 = 2 pads, and a length of 8 gives (4 - 0) % 4
                    // = 0.
                    payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
                    using (var stream = new MemoryStream(Convert.FromBase64String(payload)))
                    {
                        // UseSimpleDictionaryFormat reads each JSON property straight into a
                        // dictionary key.
                        var claims = new DataContractJsonSerializer(typeof(Dictionary<string, object>), new DataContractJsonSerializerSettings() { UseSimpleDictionaryFormat = true }).ReadObject(stream) as Dictionary<string, object>;
                        UserOpenId = claims["sub"].ToString();
                    }
                }
            }
            // The window closes even when the fragment has no id_token, and UserOpenId then stays
            // null.
            Close();
        }
    }
}
