/*
 * Hosts coroutines for HTTP work: image and file downloads hand their results to callbacks, and
 * API requests parse replies into ApiResult and publish them on the shared NetData listener
 * channel. Nothing is returned to the caller. API URLs are built from the static UrlDomain, a
 * freshly generated token and the action name, so UrlDomain must be set before any request. Encode
 * DES-encrypts any payload into lowercase hex. Each public entry point only starts a coroutine and
 * returns at once, so results arrive on later frames. The older callback-style methods pass the
 * raw response text, or the word error, straight to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;
using UnityEngine.Networking;
using Newtonsoft.Json;
using BDFramework;


/// <summary>
/// Shape that API reply bodies are deserialized into by PostUrl and the single-argument
/// DoRequestData. PostUrl gives ReturnCode 998 its own routing.
/// </summary>
public class ApiResult
{
    /// <summary>
    /// 控制
    /// </summary>
    public string HandleCode { get; set; }

    /// <summary>
    /// 返回码
    /// </summary>
    public int ReturnCode { get; set; }

    /// <summary>
    /// 返回信息
    /// </summary>
    public string ReturnMessage { get; set; }

    /// <summary>
    /// 返回数据集
    /// </summary>
    public string ReturnData { get; set; }
}

public class HttpHelper : MonoSingleton<HttpHelper>
{
    /// <summary>
    /// Named listener channel that receives every new-style request result. Subscribers read
    /// results by the key strings set below, each suffixed with BDLauncher.LoadDllExtraPath.
    /// </summary>
    DataListenerService netData = DataListenerServer.Create("NetData");

    //获取图片
    public void GetSprite(string sUrl, System.Action<Sprite> action)
    {
        // A null or empty URL starts no coroutine, so the callback is never called.
        if (string.IsNullOrEmpty(sUrl))
            return;
        StartCoroutine(DoGetSpirt(sUrl, action));
    }
    IEnumerator DoGetSpirt(string sUrl, System.Action<Sprite> action)
    {
        WWW www = new WWW(sUrl);
        while (!www.isDone)
            yield return new WaitForEndOfFrame();
        // After a first failure the download is retried exactly once. The callback runs only if
        // the last attempt succeeds and yields a texture.
        if (www.error != null)
        {
            Debug.Log("www.error:" + www.error);
            www = new WWW(sUrl);
            while (!www.isDone)
                yield return new WaitForEndOfFrame();
            if (www.error != null)
                Debug.Log("www.error:" + www.error);
        }
        if (www.error == null && www.texture != null)
        {
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            Sprite sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
            action(sprite);
        }
    }

    //获取图片
    public void GetPIC(string sUrl, System.Action<Texture2D> action)
    {
        if (string.IsNullOrEmpty(sUrl))
            return;
        StartCoroutine(DoGetPIC(sUrl, action));
    }
    IEnumerator DoGetPIC(string sUrl, System.Action<Texture2D> action)
    {
        WWW www = new WWW(sUrl);
        while (!www.isDone)
            yield return new WaitForEndOfFrame();
        // Unlike GetSprite there is no retry. On error the callback is skipped and only a log line
        // remains.
        if (www.error != null)
        {
            Debug.Log("www.error:" + www.error);
        }
        if (www.error == null && www.texture != null)
        {
            Texture2D sprite = www.texture;
            action(sprite);
        }
    }

    //获取文件
    public void GetFiles(string sUrl, System.Action<byte[]> action)
    {
        if (string.IsNullOrEmpty(sUrl))
            return;
        StartCoroutine(DoGetDownloadFiles(sUrl, action));
    }
    IEnumerator DoGetDownloadFiles(string sUrl, System.Action<byte[]> action)
    {
        WWW www = new WWW(sUrl);
        while (!www.isDone)
            yield return new WaitForEndOfFrame();
        if (www.error != null)
        {
            Debug.Log("www.error:" + www.error);
        }
        if (www.error == null && www.texture != null)
        {
            // The callback receives the raw response bytes.
            byte[] sprite = www.bytes;
            action(sprite);
        }
    }


    #region 新版逻辑
    #region nouse
    //添加数据
    private static WWWForm CreatePostData(Dictionary<string, object> formData)
    {
        WWWForm postData = new WWWForm();

        //添加Form消息体
        if (formData != null && formData.Count > 0)
        {
            foreach (var data in formData)
            {
                // Byte array values become binary parts. Every other value is sent as its ToString
                // text, so a null value would throw.
                if (data.Value is byte[])
                {
                    postData.AddBinaryData(data.Key, data.Value as byte[]);
                }
                else
                {
                    postData.AddField(data.Key, data.Value.ToString());
                }
            }
        }
        return postData;
    }
    #endregion

    #region 执行请求(新版)
    public void RequestGet(string Action, string Code)
    {
        // The GET URL has the form domain/token/action?hex. The query string is the whole
        // encrypted Code rather than a name=value pair, and the reply is handled by
        // DoRequestData(string).
        string URL = UrlDomain + "/" + GetToken() + "/" + Action + "?" + Encode(Code, "CHANGEME");
        Debug.LogError(URL);
        StartCoroutine(DoRequestData(URL));
    }
    public void RequestPost(string Action, string Code = null, Transform transform = null)
    {
        string URL = UrlDomain + "/" + GetToken() + "/" + Action;
        WWWForm postForm = new WWWForm();
        // The ids field is added only for a non-empty Code, so a call without Code posts an empty
        // form.
        if (!string.IsNullOrEmpty(Code))
        {
            postForm.AddField("ids", Encode(Code, "CHANGEME"));
        }
        StartCoroutine(PostUrl(URL, postForm, transform));
    }
    IEnumerator PostUrl(string url, WWWForm postData, Transform transform = null)
    {
        // The reachability check only shows a toast on the object named Center. The request is
        // still sent afterwards.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ProjectSetting.instance.Toast(GameObject.Find("Center").transform, "网络断开,请打开网络链接！");
        }
        using (UnityWebRequest uwr = UnityWebRequest.Post(url, postData))
        {
            // The timeout is in seconds, and a timeout surfaces as a network error below.
            uwr.timeout = 10;
            yield return uwr.SendWebRequest();
            if (uwr.isHttpError || uwr.isNetworkError)
            {
                Debug.Log("=======================ReceiveApiError" + BDLauncher.LoadDllExtraPath);
                // Failures publish the error text, not an ApiResult, under the ReceiveApiError
                // key.
                netData.SetData("ReceiveApiError" + BDLauncher.LoadDllExtraPath, uwr.error);
            }
            else
            {
                if (!string.IsNullOrEmpty(uwr.downloadHandler.text))
                {
                    BDebug.Log("数据分发：" + uwr.downloadHandler.text, "#00EEEE");
                    ApiResult result = JsonConvert.DeserializeObject<ApiResult>(uwr.downloadHandler.text);
                    // Code 998 goes to ErrorLoginmain whatever the transform, so listeners on the
                    // message keys receive nothing for it.
                    if (result.ReturnCode == 998)
                    {
                        netData.SetData("ErrorLoginmain", result);
                    }
                    else
                    {
                        // When a transform is given, the result is paired with it under a separate
                        // key, so a listener can tell which object made the request.
                        if (transform == null)
                        {
                            netData.SetData("ReceiveApiMessage1" + BDLauncher.LoadDllExtraPath, result);
                        }
                        else
                        {
                            netData.SetData("ReceiveApiMessage2" + BDLauncher.LoadDllExtraPath, new KeyValuePair<Transform, ApiResult>(transform, result));
                        }
                    }
                }
                else
                {
                    // An empty body publishes nothing, so no listener is notified.
                    BDebug.Log("无返回数据", "#00EEEE");
                }
            }
        }
    }
    IEnumerator DoRequestData(string URL)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ProjectSetting.instance.Toast(GameObject.Find("Center").transform, "网络断开,请打开网络链接！");
        }
        using (UnityWebRequest uwr = UnityWebRequest.Get(URL))
        {
            uwr.timeout = 10;
            yield return uwr.SendWebRequest();
            if (uwr.isHttpError || uwr.isNetworkError)
            {
                Debug.LogError(uwr.error);
                netData.SetData("ReceiveApiError" + BDLauncher.LoadDllExtraPath, uwr.error);
            }
            else
            {
                BDebug.Log("数据分发：" + uwr.downloadHandler.text, "#00EEEE");

                // Unlike PostUrl, this path has no empty-body or 998 check. Every successful reply
                // is parsed and published under ReceiveApiMessage.
                netData.SetData("ReceiveApiMessage" + BDLauncher.LoadDllExtraPath, JsonConvert.DeserializeObject<ApiResult>(uwr.downloadHandler.text));
            }
        }
    }
    #endregion
    #endregion

    #region 执行请求(旧版)
    public void RequestData(string URL, System.Action<string> action)
    {
        // Removes every space in the URL, not just leading or trailing ones.
        URL = URL.Replace(" ", "");
        StartCoroutine(DoRequestData(URL, action));
    }

    IEnumerator DoRequestData(string URL, System.Action<string> action)
    {
        WWW www = new WWW(URL);
        // Yielding the WWW object suspends the coroutine until the download finishes.
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("http error:" + www.error);
            // Failure is reported as the literal text error, so the callback receives a string in
            // both cases.
            action("error");
        }
        else
        {
            action(www.text);
        }
    }

    #region 执行请求(普通Post请求)
    public void RequestPostData(string URL, System.Action<object> action, Dictionary<object, object> _dic)
    {
        StartCoroutine(DoRequestPostData(URL, action, _dic));
    }
    IEnumerator DoRequestPostData(string URL, System.Action<object> action, Dictionary<object, object> _dic)
    {
        WWWForm map = new WWWForm();
        foreach (KeyValuePair<object, object> iter in _dic)
        {
            // Keys and values are cast to string, so a non-string entry throws
            // InvalidCastException and the request is never sent.
            map.AddField((string)iter.Key, (string)iter.Value);
        }
        WWW www = new WWW(URL, map);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("http error:" + www.error);
            action("error");
        }
        else
        {
            action(www.text);
        }
    }
    #endregion
    #region 执行请求(预留)
    public void GetTxtText(string URL, System.Action<string> action)
    {
        // Reuses the old GET coroutine without the space stripping that RequestData performs.
        StartCoroutine(DoRequestData(URL, action));
    }
    #endregion
    #endregion

    #region 执行请求(共用)
    ////获取Token
    public string GetToken()
    {
        // Produces eight digits in month, day, hour, minute order, so indexes 0-1 are month, 2-3
        // day, 4-5 hour and 6-7 minute.
        string date = DateTime.Now.ToString("MMddHHmm");
        // Seeding from a new Guid hash gives each call its own random sequence, even when calls
        // come in quick succession.
        System.Random random = new System.Random(Guid.NewGuid().GetHashCode());
        // headNum is 0 to 7, so headNum+1 and headNum+2 below stay single digits.
        int headNum = random.Next(0, 8);
        // Random.Next excludes its upper bound, so the three random parts have exactly 2, 3 and 4
        // digits. The token is therefore always 18 characters. For example, with headNum 3 it
        // starts with 3, ends with 5 and has 4 at the eighth position, with date digits in the
        // positions between.
        return string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}", headNum, date[3], random.Next(10, 99), date[0], random.Next(111, 999), (headNum + 1), random.Next(1111, 9999), date[1], date[5], date[7], (headNum + 2), date[2]);
    }

    #endregion

    public string Encode(string str, string key)
    {
        var des = new DESCryptoServiceProvider();
        // The key and the IV are both the first eight ASCII characters of key, so a key shorter
        // than eight characters throws.
        des.Key = Encoding.ASCII.GetBytes(key.Substring(0, 8));
        des.IV = Encoding.ASCII.GetBytes(key.Substring(0, 8));
        byte[] inputByteArray = Encoding.GetEncoding("utf-8").GetBytes(str);
        var ms = new System.IO.MemoryStream();
        var cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
        cs.Write(inputByteArray, 0, inputByteArray.Length);
        // Writes the final padded block. With the provider's default PKCS7 padding, a 5-byte input
        // yields 8 bytes (16 hex characters), and an 8-byte input yields 16 bytes (32 hex
        // characters).
        cs.FlushFinalBlock();
        var rets = new StringBuilder();
        foreach (byte b in ms.ToArray())
        {
            rets.AppendFormat("{0:X2}", b);
        }
        ms.Close();
        // Each byte becomes two lowercase hex digits.
        return rets.ToString().ToLower();
    }
    /// <summary>
    /// Base address shared by RequestGet and RequestPost. A null value concatenates as empty text.
    /// </summary>
    public static string UrlDomain;
}
