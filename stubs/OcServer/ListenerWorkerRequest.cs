// Part of stubs/OcServer, the stand-in for the OC admin web services and the other servers the designer calls: one request of its self-host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace OcServer
{
    /// <summary>
    /// One request of the HttpListener as the ASP.NET runtime reads it: the whole path is the
    /// file path (no path info), and the body and the response go through the listener's context.
    /// </summary>
    public sealed class ListenerWorkerRequest : SimpleWorkerRequest
    {
        private readonly HttpListenerContext _context;
        private readonly string _physicalDir;
        private readonly byte[] _body;
        /// <summary>
        /// Unlike SimpleWorkerRequest, which writes the response to the TextWriter it is given
        /// (here TextWriter.Null), the response bytes gather in this stream and reach the listener
        /// only in EndOfRequest.
        /// </summary>
        private readonly MemoryStream _output = new MemoryStream();

        public ListenerWorkerRequest(HttpListenerContext context, string physicalDir)
            : base(context.Request.Url.AbsolutePath.TrimStart('/'), context.Request.Url.Query.TrimStart('?'), TextWriter.Null)
        {
            _context = context;
            _physicalDir = physicalDir;
            var body = new MemoryStream();
            if (context.Request.HasEntityBody)
            {
                context.Request.InputStream.CopyTo(body);
            }
            _body = body.ToArray();
        }

        public override string GetUriPath() { return _context.Request.Url.AbsolutePath; }
        public override string GetFilePath() { return GetUriPath(); }
        public override string GetPathInfo() { return string.Empty; }
        public override string GetRawUrl() { return _context.Request.RawUrl; }
        public override string GetQueryString() { return _context.Request.Url.Query.TrimStart('?'); }
        public override string GetHttpVerbName() { return _context.Request.HttpMethod; }
        public override string GetHttpVersion() { return "HTTP/" + _context.Request.ProtocolVersion; }
        public override string GetRemoteAddress() { return _context.Request.RemoteEndPoint.Address.ToString(); }
        public override int GetRemotePort() { return _context.Request.RemoteEndPoint.Port; }
        public override string GetLocalAddress() { return _context.Request.LocalEndPoint.Address.ToString(); }
        public override int GetLocalPort() { return _context.Request.LocalEndPoint.Port; }
        public override string GetServerName() { return _context.Request.Url.Host; }

        public override string GetFilePathTranslated()
        {
            return MapPath(GetUriPath());
        }

        public override string MapPath(string virtualPath)
        {
            return Path.Combine(_physicalDir, virtualPath.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
        }

        public override string GetKnownRequestHeader(int index)
        {
            return _context.Request.Headers[GetKnownRequestHeaderName(index)];
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return _context.Request.Headers[name];
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            var headers = new List<string[]>();
            foreach (string name in _context.Request.Headers.AllKeys)
            {
                if (GetKnownRequestHeaderIndex(name) < 0)
                {
                    headers.Add(new[] { name, _context.Request.Headers[name] });
                }
            }
            return headers.ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return _body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            _context.Response.StatusCode = statusCode;
            _context.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            switch (name.ToLowerInvariant())
            {
                case "content-length":
                case "transfer-encoding":
                case "connection":
                case "keep-alive":
                    return;
                case "content-type":
                    _context.Response.ContentType = value;
                    return;
                default:
                    _context.Response.AddHeader(name, value);
                    return;
            }
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            _output.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream file = File.OpenRead(filename))
            {
                file.Position = offset;
                var data = new byte[length < 0 ? file.Length - offset : length];
                int read = file.Read(data, 0, data.Length);
                _output.Write(data, 0, read);
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            throw new NotSupportedException();
        }

        public override void FlushResponse(bool finalFlush)
        {
        }

        public override void EndOfRequest()
        {
            try
            {
                _context.Response.ContentLength64 = _output.Length;
                _output.WriteTo(_context.Response.OutputStream);
                _context.Response.Close();
            }
            catch (HttpListenerException)
            {
                // The client has gone.
            }
        }
    }
}
