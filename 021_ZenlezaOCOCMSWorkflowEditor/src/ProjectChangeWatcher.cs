using System;
using Zenleza.OC.Core;
using Zenleza.OC.Shared;

namespace Zenleza.OC.OCMS.WorkflowEditor
{
    /// <summary>
    /// This class watches the project for changes and raises an event when it happens.
    /// </summary>
    public class ProjectChangeWatcher
    {
        private readonly Project project;
        private bool hasChanged = false;
        
        /// <summary>
        /// Creates an instance of the ProjectChangeWatcher class.
        /// </summary>
        /// <param name="project"></param>
        public ProjectChangeWatcher(Project project)
        {
            this.project = project;
            // The watcher subscribes for its lifetime and never unsubscribes, so the project keeps
            // it alive while the project lives.
            project.OnChange += new EventHandler(project_OnChange);
            // Adding or removing a child does not go through OnChange, so the collection events
            // are watched separately to catch structural edits.
            project.Children.OnItemAdded += new NamedEntityCollectionEventHandler(Children_OnItemAdded);
            project.Children.OnItemRemoved += new NamedEntityCollectionEventHandler(Children_OnItemRemoved);
        }

        /// <summary>
        /// An event that occurs when something in the project object has been changed.
        /// </summary>
        public event EventHandler ProjectChanged;

        /// <summary>
        /// Raises the ProjectChanged-event.
        /// </summary>
        protected virtual void OnProjectChanged()
        {
            // The flag is set before the event fires and is never cleared, so HasChanged stays
            // true once any change has been seen.
            hasChanged = true;
            // Reading the delegate and invoking it are two steps; a handler removed between them
            // on another thread could still be called.
            if (ProjectChanged != null)
            {
                ProjectChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the project that is monitored by this class.
        /// </summary>
        public Project Project
        {
            get
            {
                return project;
            }
        }

        /// <summary>
        /// Gets a value indicating whether something in the project has changed since creating this instance of the class.
        /// </summary>
        public bool HasChanged
        {
            get
            {
                return hasChanged;
            }
        }

        private void project_OnChange(object sender, EventArgs e)
        {
            OnProjectChanged();
        }

        private void Children_OnItemAdded(NamedEntityCollection sender, NamedEntityCollectionEventArgs e)
        {
            OnProjectChanged();
        }

        private void Children_OnItemRemoved(NamedEntityCollection sender, NamedEntityCollectionEventArgs e)
        {
            OnProjectChanged();
        }
    }
}
