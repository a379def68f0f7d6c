using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Common.Controls.PropertyViewer {
    /// <summary>
    /// Defines an interface for an object that can be displayed in the property viewer
    /// and can create commands.
    /// </summary>
    public interface IPropertyDisplayableObject {
        /// <summary>
        /// Gets or sets the <see cref="IPropertyDisplayable"/> used to display this object.
        /// </summary>
        IPropertyDisplayable PropertyDisplayable { get; set; }

        /// <summary>
        /// Creates an <see cref="ICommand"/> using the given command name.
        /// </summary>
        /// <param name="commandName">The name of the command to create.</param>
        /// <returns>The newly created <see cref="ICommand"/> object.</returns>
        ICommand CreateCommand( string commandName );

        /// <summary>
        /// Determines whether a command with the given name can be created from this instance.
        /// </summary>
        /// <param name="commandName">The name of the command under question.</param>
        /// <returns>true if a command with the given name can be successfully created, false otherwise.</returns>
        bool CanCreateCommand( string commandName );
    }
}
