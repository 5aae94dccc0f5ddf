using System;
using System.Net;
using System.Threading;
using System.IO;

namespace ZaldaLio.Common.Web
{
    public class RequestWeb
    {
        /// <summary>
        /// One minute, used as the request timeout and as the wait on the response handle and on each
        /// body read.
        /// </summary>
        const int DefaultTimeout = 60 * 1000;
        const int BufferSize = 1024 * 2;
        public ManualResetEvent _ManualResetEvent;
        Stream webStream;
        Exception error;

        /// <summary>
        /// Blocks the caller until the whole body has been copied into memory, the request fails,
        /// or the wait times out; a failure or timeout is thrown. The response is closed here, so
        /// only the in-memory copy outlives the constructor.
        /// </summary>
        public RequestWeb(string url)
        {
            _ManualResetEvent = new ManualResetEvent(false);

            try
            {
                HttpWebRequest rq = WebRequest.Create(url) as HttpWebRequest;
                rq.Timeout = DefaultTimeout;

                RequestState rqState = new RequestState();

                rqState.webRequest = rq;

                IAsyncResult ar = rq.BeginGetResponse(new AsyncCallback(BeginGetResponseCallBack), rqState);
                // The one-shot wait aborts the request if no response header arrives within the
                // timeout. Each body read that follows gets the same wait.
                ThreadPool.RegisterWaitForSingleObject(ar.AsyncWaitHandle, new WaitOrTimerCallback(TimeoutCallback), rq, DefaultTimeout, true);
                // Released by the read loop on end of stream, by an exception in either callback,
                // or by the timeout.
                _ManualResetEvent.WaitOne();

                if (rqState.webResponse != null)
                    rqState.webResponse.Close();
                // On timeout or error the partial or empty buffer is not handed out.
                if (error != null)
                    throw error;
                webStream = rqState.streamRequest;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        ///  获取完成回调函数
        /// </summary>
        void ReadCallBack(IAsyncResult ar)
        {
            try
            {
                RequestState rqState = (RequestState)ar.AsyncState;
                Stream responseStream = rqState.streamResponse;

                // Zero bytes means end of stream. Otherwise the chunk is appended and the next
                // read is chained from this callback, so only one read is ever outstanding.
                int iRead = responseStream.EndRead(ar);
                if (iRead > 0)
                {
                    rqState.streamRequest.Write(rqState.BufferRead, 0, iRead);
                    IAsyncResult iarRead = responseStream.BeginRead(rqState.BufferRead, 0, BufferSize, new AsyncCallback(ReadCallBack), rqState);
                    ThreadPool.RegisterWaitForSingleObject(iarRead.AsyncWaitHandle, new WaitOrTimerCallback(TimeoutCallback), rqState.webRequest, DefaultTimeout, true);
                }
                else
                {
                    responseStream.Close();
                    _ManualResetEvent.Set();
                }
            }
            catch (Exception ex)
            {
                error = ex;
                _ManualResetEvent.Set();
            }
        }

        void BeginGetResponseCallBack(IAsyncResult ar)
        {
            try
            {
                RequestState rqState = (RequestState)ar.AsyncState;

                //当一个异步请求，返回响应对象。
                HttpWebRequest webRequest = rqState.webRequest;
                rqState.webResponse = (HttpWebResponse)webRequest.EndGetResponse(ar);

                //开始读取
                Stream stream = rqState.webResponse.GetResponseStream();
                rqState.streamResponse = stream;
                IAsyncResult iarRead = stream.BeginRead(rqState.BufferRead, 0, BufferSize, new AsyncCallback(ReadCallBack), rqState);
                ThreadPool.RegisterWaitForSingleObject(iarRead.AsyncWaitHandle, new WaitOrTimerCallback(TimeoutCallback), webRequest, DefaultTimeout, true);
            }
            catch (Exception ex)
            {
                error = ex;
                _ManualResetEvent.Set();
            }
        }

        /// <summary>
        /// 回调超时处理函数。
        /// </summary>
        void TimeoutCallback(object state, bool timeout)
        {
            if (timeout)
            {
                HttpWebRequest webRequest = state as HttpWebRequest;
                if (webRequest != null)
                    webRequest.Abort();

                error = new WebException("The operation has timed out.", WebExceptionStatus.Timeout);
                _ManualResetEvent.Set();
            }
        }

        public Stream WebStream
        {
            get
            {
                // Rewinds so every read of the property starts at byte 0 of the downloaded copy.
                if (webStream.CanSeek)
                {
                    webStream.Seek(0, SeekOrigin.Begin);
                }

                return webStream;
            }
        }


        /// <summary>
        /// Carries one request through the callbacks. streamRequest is the in-memory copy of the
        /// response body, not the outgoing request.
        /// </summary>
        public class RequestState
        {
            public byte[] BufferRead;
            public HttpWebRequest webRequest;
            public HttpWebResponse webResponse;
            public Stream streamRequest;
            public Stream streamResponse;

            public RequestState()
            {
                BufferRead = new byte[BufferSize];
                streamRequest = new MemoryStream();
                streamResponse = null;
                webRequest = null;
            }
        }
    }
}
