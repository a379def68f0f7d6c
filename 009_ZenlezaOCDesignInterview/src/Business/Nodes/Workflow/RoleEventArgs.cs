/*
 * Event data that carries a role and an integer index, both fixed at construction.
 */
using System;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow {
	public class RoleEventArgs : EventArgs {
		/// <summary>
		/// A null role throws, but the index is stored unchecked, so negative values are accepted.
		/// </summary>
		public RoleEventArgs(IRole role, int index) {

			if (role == null) {
				throw new ArgumentNullException("role");
			}

			_role = role;
			_index = index;
		}

		#region Properties
		private readonly IRole _role;
		public IRole Role {
			get {
				return _role;
			}
		}

		private readonly int _index;
		public int Index {
			get {
				return _index;
			}
		}
		#endregion

	}
}
