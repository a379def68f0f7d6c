using System.Collections.Generic;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.Controls.ResourceSelector
{
    /// <summary>
    /// The result of a server query for the resource selector: the list rows, and the server and
    /// credentials that produced them, so the selector can remember both.
    /// </summary>
    public class ResourceData
    {
        private readonly IEnumerable<ListViewItem> _listItems;
        private readonly Credentials _credentials;
        private readonly string _server;

        public ResourceData(IEnumerable<ListViewItem> listItems, Credentials credentials, string server)
        {
            _listItems = listItems ?? new ListViewItem[0];
            _credentials = credentials;
            _server = server;
        }

        public IEnumerable<ListViewItem> ListItems
        {
            get { return _listItems; }
        }

        public Credentials Credentuals
        {
            get { return _credentials; }
        }

        public string Server
        {
            get { return _server; }
        }
    }
}
