using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.Plugins.Services.Impl;

namespace Zenleza.OC.OCMS.Plugins.RecentInformation
{
    /// <summary>
    /// The recently used resources, one list per plug-in assembly, newest first. The lists are
    /// kept in the "RecentInformation" section of the configuration, so they are saved and loaded
    /// with it.
    /// </summary>
    public static class RecentInfoContainer
    {
        /// <summary>
        /// Entries kept per plug-in assembly; older ones are dropped.
        /// </summary>
        private const int MaximumItems = 10;

        private const string SectionName = "RecentInformation";
        private const string ItemElement = "Item";

        /// <summary>
        /// Builds the entry for a resource opened or saved from a server (server given) or from a
        /// file (no server); the friendly name is the text shown in the recent menu.
        /// </summary>
        public static RecentInfoItem CreateRecentInfoItemFromContentIdInfo(string name, string server, string location,
                                                                           Credentials credentials)
        {
            RecentInfoItem item = new RecentInfoItem();
            item.Id = Guid.NewGuid();
            item.Name = name;
            item.Location = location;
            item.ServerName = server;
            item.ServerToLoad = server;
            item.Credentials = credentials;
            item.TimeofSave = DateTime.Now;
            item.FriendlyName = String.IsNullOrEmpty(server) ? location + " - File" : name + " - " + server;
            return item;
        }

        /// <summary>
        /// The entries of one plug-in assembly, newest first.
        /// </summary>
        internal static IList<RecentInfoItem> GetRecentInfoItems(string assemblyName)
        {
            List<RecentInfoItem> items = new List<RecentInfoItem>();
            XElement plugIn = GetPlugInElement(assemblyName, false);

            if (plugIn != null)
            {
                foreach (XElement element in plugIn.Elements(ItemElement))
                {
                    items.Add(ToItem(element));
                }
            }

            return items;
        }

        /// <summary>
        /// Puts the entry at the top of the assembly's list; an entry for the same resource
        /// (same name and server, or for a file the same location, as a path or a file://
        /// address) is replaced.
        /// </summary>
        internal static void AddRecentInfoItem(string assemblyName, RecentInfoItem item)
        {
            XElement plugIn = GetPlugInElement(assemblyName, true);

            foreach (XElement element in new List<XElement>(plugIn.Elements(ItemElement)))
            {
                if (IsSameResource(ToItem(element), item))
                {
                    element.Remove();
                }
            }

            plugIn.AddFirst(ToElement(item));

            List<XElement> elements = new List<XElement>(plugIn.Elements(ItemElement));

            for (int i = MaximumItems; i < elements.Count; i++)
            {
                elements[i].Remove();
            }
        }

        /// <summary>
        /// Removes the entry for the item's resource from the assembly's list.
        /// </summary>
        public static void RemoveRecentInfoItem(string assemblyName, RecentInfoItem item)
        {
            XElement plugIn = GetPlugInElement(assemblyName, false);

            if (plugIn != null)
            {
                foreach (XElement element in new List<XElement>(plugIn.Elements(ItemElement)))
                {
                    if (IsSameResource(ToItem(element), item))
                    {
                        element.Remove();
                    }
                }
            }
        }

        /// <summary>
        /// Has the configuration write the stored lists back as they are, also the lists of
        /// plug-ins that are not loaded in this session.
        /// </summary>
        internal static void KeepStoredLists()
        {
            IConfigurationSection section = ConfigurationService.Instance.GetConfigurationSection(SectionName, false);

            if (section != null && section.XmlElementRoot != null)
            {
                section.IsUseXElement = true;
            }
        }

        private static bool IsSameResource(RecentInfoItem first, RecentInfoItem second)
        {
            return String.Equals(first.ServerName ?? String.Empty, second.ServerName ?? String.Empty, StringComparison.OrdinalIgnoreCase)
                   && (String.IsNullOrEmpty(first.ServerName)
                       ? String.Equals(FilePath(first.Location), FilePath(second.Location), StringComparison.OrdinalIgnoreCase)
                       : String.Equals(first.Name, second.Name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Save As records a file by its path, File > Open and Save by its content location (the
        /// path behind "file://") and the resource's own name.
        /// </summary>
        private static string FilePath(string location)
        {
            string prefix = Uri.UriSchemeFile + Uri.SchemeDelimiter;
            return location != null && location.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? location.Substring(prefix.Length) : location ?? String.Empty;
        }

        /// <summary>
        /// The section is written back as its XML element, because the settings form of a
        /// section cannot hold repeated elements: one element per assembly, named after it, with
        /// one attribute-only element per entry (a shape the configuration file reader accepts).
        /// </summary>
        private static XElement GetPlugInElement(string assemblyName, bool create)
        {
            IConfigurationSection section = ConfigurationService.Instance.GetConfigurationSection(SectionName, create);

            if (section == null)
            {
                return null;
            }

            if (section.XmlElementRoot == null)
            {
                section.XmlElementRoot = new XElement(SectionName);
            }

            section.IsUseXElement = true;

            XName plugInName = XmlConvert.EncodeLocalName(assemblyName);
            XElement plugIn = section.XmlElementRoot.Element(plugInName);

            if (plugIn == null && create)
            {
                plugIn = new XElement(plugInName);
                section.XmlElementRoot.Add(plugIn);
            }

            return plugIn;
        }

        private static XElement ToElement(RecentInfoItem item)
        {
            XElement element = new XElement(ItemElement,
                                            new XAttribute("Id", item.Id),
                                            new XAttribute("TimeofSave", item.TimeofSave));
            AddAttribute(element, "Name", item.Name);
            AddAttribute(element, "FriendlyName", item.FriendlyName);
            AddAttribute(element, "Location", item.Location);
            AddAttribute(element, "ServerName", item.ServerName);
            AddAttribute(element, "ServerToLoad", item.ServerToLoad);

            if (item.Credentials != null)
            {
                AddAttribute(element, "UserName", item.Credentials.UserName);
                AddAttribute(element, "Password", item.Credentials.Password);
                AddAttribute(element, "Domain", item.Credentials.Domain);
                element.Add(new XAttribute("UseWindowsAuthentication", item.Credentials.UseWindowsAuthentication));
                element.Add(new XAttribute("UseCurrentWindowsUser", item.Credentials.UseCurrentWindowsUser));
            }

            return element;
        }

        private static void AddAttribute(XElement element, string name, string value)
        {
            if (value != null)
            {
                element.Add(new XAttribute(name, value));
            }
        }

        private static RecentInfoItem ToItem(XElement element)
        {
            RecentInfoItem item = new RecentInfoItem();
            item.Id = (Guid)element.Attribute("Id");
            item.TimeofSave = (DateTime)element.Attribute("TimeofSave");
            item.Name = (string)element.Attribute("Name");
            item.FriendlyName = (string)element.Attribute("FriendlyName");
            item.Location = (string)element.Attribute("Location");
            item.ServerName = (string)element.Attribute("ServerName");
            item.ServerToLoad = (string)element.Attribute("ServerToLoad");

            if (element.Attribute("UseWindowsAuthentication") != null)
            {
                item.Credentials = new Credentials((string)element.Attribute("UserName") ?? String.Empty,
                                                   (string)element.Attribute("Password") ?? String.Empty,
                                                   (string)element.Attribute("Domain"),
                                                   (bool)element.Attribute("UseWindowsAuthentication"),
                                                   (bool)element.Attribute("UseCurrentWindowsUser"));
            }

            return item;
        }
    }
}
