/*
 * Sends one HTTP GET or POST through UnityWebRequest and reports the outcome to onResponse. A
 * caller gets an instance from create, adds fields and headers, may change timeout, contentType or
 * boundary, and then calls send. send picks one of three coroutines and hands it to the
 * TaskManager found in the scene. GET puts the fields in the query string; POST sends them as a
 * url-encoded WWWForm when legacy is set, and as multipart sections split by boundary otherwise.
 * Each coroutine applies the shared settings through setup, waits for the reply, calls onResponse
 * with an ErrCode, the HTTP status and either the error text or the body, then disposes the
 * request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

namespace net {
    [LuaCallCSharp(GenFlag.No)]
    public class HttpClient {
        /// <summary>
        /// Values for the type argument of create; with any other value send starts nothing.
        /// </summary>
        public static int GET = 0;
        public static int POST = 1;

        /// <summary>
        /// Seconds, copied into UnityWebRequest.timeout by setup.
        /// </summary>
        public int timeout = 60;
        public string contentType = "application/x-www-form-urlencoded;charset=utf-8";
        /// <summary>
        /// Used both as the separator inside the multipart body and in the Content-Type header that
        /// send builds, so the two agree.
        /// </summary>
        public string boundary = "------axMxaSrPAzpxbLNVNUIs------";

        public OnResponse onResponse;

        private int _type = GET;
        private string _url = "";
        private bool _legacy;
        private Dictionary<string, string> _header;
        private Dictionary<string, string> _form;

        public static HttpClient create(int type, string url, bool legacy = false) {
            return new HttpClient(type, url, legacy);
        }

        private HttpClient(int type, string url, bool legacy) {
            _type = type;
            _url = url;
            _legacy = legacy;
            _form = new Dictionary<string, string>();
            _header = new Dictionary<string, string>();
        }

        /// <summary>
        /// Null or empty data is sent as the text "null". A name added twice throws
        /// ArgumentException from Dictionary.Add, and addHeader behaves the same way.
        /// </summary>
        public void addField(string name, string data) {
            if (string.IsNullOrEmpty(data)) {
                data = "null";
            }
            _form.Add(name, data);
        }

        public void addHeader(string name, string value) {
            _header.Add(name, value);
        }

        /// <summary>
        /// Needs a GameObject named GameMain that carries a TaskManager, since the coroutine runs
        /// on it. For a non-legacy POST, contentType becomes multipart/form-data if it isn't
        /// already and gets ";boundary=" plus the boundary appended before the coroutine starts, so
        /// setup sees the final header.
        /// </summary>
        public void send() {
            if (_type == GET) {
                task.TaskManager.getInstance().run(getImpl());
            } else if (_type == POST) {
                if (_legacy) {
                    task.TaskManager.getInstance().run(postImplLegacy());
                } else {
                    if (!contentType.Contains("multipart/form-data")) {
                        contentType = "multipart/form-data;charset=utf-8";
                    }
                    contentType = contentType + ";boundary=" + boundary;
                    task.TaskManager.getInstance().run(postImpl());
                }
            }
        }

        /// <summary>
        /// Also applied to GET, so GET requests carry the contentType header as well.
        /// </summary>
        private void setup(UnityWebRequest req) {
            req.timeout = timeout;
            req.SetRequestHeader("Content-Type", contentType);
            foreach (var pair in _header) {
                req.SetRequestHeader(pair.Key, pair.Value);
            }
        }

        private IEnumerator getImpl() {
            // Builds the query by appending "key=value&" for each field and then dropping the last
            // character. With fields a=1 and b=2 the URL ends in "?a=1&b=2"; with no fields the
            // lone "?" is removed. Keys and values go in as given.
            string url = _url + "?";
            foreach (var pair in _form) {
                url = url + pair.Key + "=" + pair.Value + "&";
            }
            url = url.Substring(0, url.Length - 1);
            var req = UnityWebRequest.Get(url);
            setup(req);
            yield return req.SendWebRequest();
            // A network failure or an HTTP error status yields ErrCode.Error with req.error;
            // anything else yields ErrCode.Success with the body text. Both POST coroutines use
            // the same split.
            if (req.isNetworkError || req.isHttpError) {
                onResponse?.Invoke((int)ErrCode.Error, (int)req.responseCode, req.error);
            } else {
                onResponse?.Invoke((int)ErrCode.Success, (int)req.responseCode, req.downloadHandler.text);
            }
            req.Dispose();
        }

        private IEnumerator postImplLegacy() {
            var form = new WWWForm();
            foreach (var pair in _form) {
                form.AddField(pair.Key, pair.Value);
            }
            // Unity encodes a WWWForm as url-encoded fields; setup then sets Content-Type to
            // contentType, which is url-encoded by default.
            var req = UnityWebRequest.Post(_url, form);
            setup(req);
            yield return req.SendWebRequest();
            if (req.isNetworkError || req.isHttpError) {
                onResponse?.Invoke((int)ErrCode.Error, (int)req.responseCode, req.error);
            } else {
                onResponse?.Invoke((int)ErrCode.Success, (int)req.responseCode, req.downloadHandler.text);
            }
            req.Dispose();
        }

        private IEnumerator postImpl() {
            var form = new List<IMultipartFormSection>();
            foreach (var pair in _form) {
                form.Add(new MultipartFormDataSection(pair.Key, pair.Value));
            }
            // Passing the boundary bytes here makes Unity split the body with the same string that
            // send placed in the Content-Type header.
            var req = UnityWebRequest.Post(_url, form, Encoding.UTF8.GetBytes(boundary));
            setup(req);
            yield return req.SendWebRequest();
            if (req.isNetworkError || req.isHttpError) {
                onResponse?.Invoke((int)ErrCode.Error, (int)req.responseCode, req.error);
            } else {
                onResponse?.Invoke((int)ErrCode.Success, (int)req.responseCode, req.downloadHandler.text);
            }
            req.Dispose();
        }
    }
}
