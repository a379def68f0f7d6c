using System;
using Zenleza.OC.Shared.Script;

namespace Zenleza.OC.Core.Script
{
	/// <summary>
	/// Attribute afixed to a script class to define changes in managed runtime 
	/// behavior for the script code inside the class, or any of the classes children.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class EventSinkScopeAttribute : Attribute
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="EventSinkScopeAttribute"/> class.
        /// </summary>
        /// <param name="scope">The scope.</param>
		public EventSinkScopeAttribute(EventSinkScope scope)
		{
			// Classes only. By AttributeUsage defaults it is not repeatable and is inherited by
			// subclasses.
			Scope = scope;
		}

		/// <summary>
		/// Gets or sets the event sink scope.
		/// </summary>
		/// <value>The scope.</value>
		public EventSinkScope Scope { get; set; }
	}
}
