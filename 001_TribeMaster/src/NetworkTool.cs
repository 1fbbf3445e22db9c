/*
 * Looks up a local IP address of a given family and sends GET or POST requests through
 * UnityWebRequest coroutines started on a caller-supplied MonoBehaviour. Each request's result
 * reaches the handler as a success flag plus either the response body or the error text. The
 * request is disposed after the handler returns.
 */
using System.Collections;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkTool {

    /// <summary>
    /// 得到本机IP
    /// </summary>
    /// <returns></returns>
    public static string GetIPv4() {
        return GetIPAddr(AddressFamily.InterNetwork);
    }

    /// <summary>
    /// 得到本机IPv6
    /// </summary>
    /// <returns></returns>
    public static string GetIPv6() {
        return GetIPAddr(AddressFamily.InterNetworkV6);
    }

    /// <summary>
    /// 异步Get请求
    /// </summary>
    /// <param name="behaviour">启动组件</param>
    /// <param name="url">Get地址</param>
    /// <param name="handler">结果回调处理器</param>
    public static void AsyncGet(MonoBehaviour behaviour, string url, ToolEvent<string> handler) {
        // The coroutine lives on the given behaviour, so destroying or deactivating its game
        // object stops the request midway.
        behaviour.StartCoroutine(AsyncGet(url, handler));
    }

    /// <summary>
    /// 异步Post请求
    /// </summary>
    /// <param name="behaviour">启动组件</param>
    /// <param name="url">Post地址</param>
    /// <param name="form">Post参数</param>
    /// <param name="handler">结果回调处理器</param>
    public static void AsyncPost(MonoBehaviour behaviour, string url, WWWForm form, ToolEvent<string> handler) {
        behaviour.StartCoroutine(AsyncPost(url, form, handler));
    }

    /// <summary>
    /// 得到本机IP
    /// </summary>
    /// <param name="family">IP地址族</param>
    /// <returns></returns>
    private static string GetIPAddr(AddressFamily family) {
        string addr = string.Empty;
        // Scans interfaces in enumeration order and returns the first unicast address of the
        // family, with no filter on loopback or interface state. Returns an empty string if none
        // matches.
        var comps = NetworkInterface.GetAllNetworkInterfaces();
        foreach (NetworkInterface item in comps) {
            var ipp = item.GetIPProperties();
            foreach (UnicastIPAddressInformation address in ipp.UnicastAddresses) {
                if (address.Address.AddressFamily == family) {
                    addr = address.Address.ToString();
                    break;
                }
            }
            // Leaves the outer loop once an address is found.
            if (addr != string.Empty) {
                break;
            }
        }
        return addr;
    }

    /// <summary>
    /// 异步Get请求
    /// </summary>
    /// <param name="url">Get地址</param>
    /// <param name="handler">结果回调处理器</param>
    private static IEnumerator AsyncGet(string url, ToolEvent<string> handler) {
        UnityWebRequest request = UnityWebRequest.Get(url);
        // Aborts the request after 30 seconds, which surfaces as a network error.
        request.timeout = 30;
        yield return request.SendWebRequest();
        // Transport failures and HTTP codes of 400 and up report false with Unity's error text.
        if (request.isHttpError || request.isNetworkError) {
            Debug.Log(request.error);
            if (handler != null) {
                handler(false, request.error);
            }
        }
        else {
            // Only 200 counts as success; any other non-error code, such as 204, reports false
            // with the body text.
            if (request.responseCode == 200) {
                if (handler != null) {
                    handler(true, request.downloadHandler.text);
                }
            }
            else {
                if (handler != null) {
                    handler(false, request.downloadHandler.text);
                }
            }
        }
        // Released after the handler has run, whichever branch was taken.
        request.Dispose();
    }

    /// <summary>
    /// 异步Post请求
    /// </summary>
    /// <param name="url">Post地址</param>
    /// <param name="form">Post参数</param>
    /// <param name="handler">结果回调处理器</param>
    private static IEnumerator AsyncPost(string url, WWWForm form, ToolEvent<string> handler) {
        // Follows the same result handling as AsyncGet, sending the form as the POST body.
        UnityWebRequest request = UnityWebRequest.Post(url, form);
        request.timeout = 30;
        yield return request.SendWebRequest();
        if (request.isHttpError || request.isNetworkError) {
            Debug.Log(request.error);
            if (handler != null) {
                handler(false, request.error);
            }
        }
        else {
            if (request.responseCode == 200) {
                if (handler != null) {
                    handler(true, request.downloadHandler.text);
                }
            }
            else {
                if (handler != null) {
                    handler(false, request.downloadHandler.text);
                }
            }
        }
        request.Dispose();
    }
}
