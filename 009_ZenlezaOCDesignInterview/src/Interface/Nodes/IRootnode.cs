using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.TaskFlow;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Interface.Nodes
{
    /// <summary>
    /// The root of a node tree that is stored as one content item (a questionnaire or a project).
    /// It also hands out the services of the editor it is open in.
    /// </summary>
    public interface IRootnode : INode, IServiceProvider
    {
        ContentId ContentId { get; set; }

        /// <summary>
        /// Identifies this open instance of the tree.
        /// </summary>
        Guid InstanceId { get; }

        string LastUsedServer { get; set; }

        Credentials LastCredentials { get; set; }

        /// <summary>
        /// True when the tree has never been stored in a content environment.
        /// </summary>
        bool IsNew { get; }

        IServiceContainer ServiceContainer { get; set; }

        event CancelEventHandler StateChanging;

        event EventHandler StateChanged;

        event EventHandler<NodeEventArgs> NodeSelected;

        /// <summary>
        /// The environment the tree was loaded from, or null.
        /// </summary>
        IContentEnvironment<IRootnode> GetContentEnvironment();

        IEnumerable<ContentId> GetExternalResources(bool allowDublicatedNames);

        INode FindNodeByIdentityPath(string identityPath);

        /// <summary>
        /// The messages of all nodes of the tree.
        /// </summary>
        MessageCollection GetMessages();

        /// <summary>
        /// Marks the cached messages as out of date.
        /// </summary>
        void DirtyMessages();

        void SelectNode(INode node);
    }
}
