using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.Locations
{
    [Serializable]
    [ContentLocation("Webservice")]
    public sealed class WsContentLocation : ContentLocation
    {
        private String _resource;
        private String _serverName;
        private int _port = 80;
        private String _transport = "http";

        #region Constructors

        public WsContentLocation()
        {
        }

        public WsContentLocation(String uri)
        {
            SetUri(uri);
        }

        public WsContentLocation(string serverName, string resource)
        {
            ServerName = serverName;
            Resource = resource;
        }

        /// <summary>
        /// This constructor and the next write the fields directly, so none of the setter
        /// normalisation or checks apply to their arguments.
        /// </summary>
        public WsContentLocation(string serverName, string resource, int port)
        {
            _serverName = serverName;
            _resource = resource;
            _port = port;
        }

        public WsContentLocation(string serverName, string resource, int port, string transport)
        {
            _serverName = serverName;
            _resource = resource;
            _port = port;
            _transport = transport;
        }

        #endregion

        #region Properties

        public string Transport
        {
            get { return _transport; }
            set
            {
                if (value != null && value.EndsWith("://"))
                {
                    _transport = value.Substring(0, value.Length - 3);
                    return;
                }
                _transport = value;
            }
        }

        public String ServerName
        {
            get { return _serverName; }
            set
            {
                if (value != null && value.Contains(":"))
                {
                    throw new ArgumentException("ServerName cannot contain port");
                }

				_serverName = value;
            }
        }

        /// <summary>
        /// Stored without a leading '/' because GetUri inserts one, so "/svc/a" becomes "svc/a".
        /// </summary>
        public String Resource
        {
            get { return _resource; }
            set
            {
                if (value != null && value.StartsWith("/"))
                {
                    _resource = value.Remove(0, 1);
                    return;
                }
                _resource = value;
            }
        }

        public int Port
        {
            get { return _port; }
            set
            {
                if(value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", value, "Port must be greater then or equal to 0");
                }
                _port = value;
            }
        }

        #endregion


        public string GetUri()
        {
            return String.Format("{0}://{1}:{2}/{3}", _transport, _serverName, _port, _resource);
        }

        public void SetUri(String uri)
        {
            
            const RegexOptions options = RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase;
            // Transport is anything up to "://", the server excludes '/' and ':', an optional port
            // must start with 1-9, and the resource needs at least one character after '/'. A port
            // of 0, a port with a leading zero, or nothing after the slash makes the whole match
            // fail.
            const String pattern = @"(?<transport>[^:]+)://(?<server>[^/:]+)(:(?<port>[1-9][0-9]*))?/(?<resource>.+)";
            Regex regex = new Regex(pattern, options);
            Match match = regex.Match(uri);
            if (match.Success)
            {
                Transport = match.Groups["transport"].Value;
                ServerName = match.Groups["server"].Value;
                Resource = match.Groups["resource"].Value;
                String port = match.Groups["port"].Value;
                int p;
                if (!String.IsNullOrEmpty(port) && Int32.TryParse(port, out p))
                {
                    Port = p;
                }
                else
                {
                    Port = 80;
                }
            }
            else
            {
                throw new ArgumentException(String.Format("Argument {0} is not a valid uri.", uri), "uri");
            }
        }
        public override string GetServerName()
        {
           return ServerName;
        }
    }
}
