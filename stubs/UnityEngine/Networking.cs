// Stand-in for the Unity engine's download handlers: the subclass gets the bytes a request hands it.
using System;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        public byte[] data => GetData();
        public string text { get { var d = GetData(); return d is null ? null : System.Text.Encoding.UTF8.GetString(d); } }
        protected virtual byte[] GetData() => null;
        protected virtual float GetProgress() => 0;
        protected virtual bool ReceiveData(byte[] data, int dataLength) => true;
        protected virtual void ReceiveContentLength(int contentLength) { }
        protected virtual void CompleteContent() { }
        /// <summary>
        /// Dispose does nothing in this stub; Unity's releases the handler's native memory.
        /// </summary>
        public virtual void Dispose() { }
    }

    public class DownloadHandlerScript : DownloadHandler
    {
        internal readonly byte[] buffer;
        public DownloadHandlerScript() { }
        public DownloadHandlerScript(byte[] preallocatedBuffer) => buffer = preallocatedBuffer;
    }
}
