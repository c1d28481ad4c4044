// Stand-in for Unity's UnityWebRequest: a real GET of a file:// path or a loopback http address, run in the background.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly Task task;

        internal UnityWebRequestAsyncOperation(Task task)
        {
            this.task = task;
        }

        public override bool isDone => task.IsCompleted;
    }

    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Task<(byte[] data, long code, string error)> task;

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { url = uri };
        }

        public string url { get; set; }
        public bool isDone => task != null && task.IsCompleted;
        public long responseCode => isDone ? task.Result.code : 0;
        public string error => isDone ? task.Result.error : null;
        public bool isHttpError => responseCode >= 400;
        public bool isNetworkError => isDone && task.Result.error != null && task.Result.code == 0;

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        /// <summary>
        /// Sending again just starts a new fetch here; Unity throws once a request was sent.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task = Download.Fetch(url, headers);
            return new UnityWebRequestAsyncOperation(task);
        }

        public void Dispose() { }
    }
}
