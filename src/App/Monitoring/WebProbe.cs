/*
 * Sends one asynchronous GET to a fixed public URL and blocks until the response callback's handle
 * signals or the request's Timeout passes, then aborts. Every exception is swallowed, so the
 * caller gets no result and no error.
 */
using System;
using System.Net;

namespace App.Monitoring
{
    class WebProbe
    {
        public static void BindURL()
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://www.baidu.com/");
                IAsyncResult asyncResult = request.BeginGetResponse(new AsyncCallback(RespCallback), request);
                // HttpWebRequest.Timeout defaults to 100 seconds.
                if (!asyncResult.AsyncWaitHandle.WaitOne(request.Timeout)) request.Abort();
            }
            catch { }
        }

        private static void RespCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)asynchronousResult.AsyncState;
                HttpWebResponse resp = (HttpWebResponse)webRequest.EndGetResponse(asynchronousResult);
                // Closing the response frees its connection.
                if (resp != null) resp.Close();
            }
            catch { }
        }
    }
}
