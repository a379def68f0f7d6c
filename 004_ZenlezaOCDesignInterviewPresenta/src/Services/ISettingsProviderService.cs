/*
 * Declares read-only lookup of named settings: callers can test whether a name exists, then read
 * it as a boolean or a string.
 */
using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Presentation.Services
{
    public interface ISettingsProviderService
    {
        bool Contains(string name);
        bool GetBooleanValue(string name);
        string GetStringValue(string name);
    }
}
