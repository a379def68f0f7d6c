/*
 * Keeps a two-way map between activities and their interview proxies, grouped by project.
 * _projectHash maps each project to its own hashtable of activity to proxy, and _activityHash
 * indexes the other way, from proxy to activity. Setting a proxy writes both tables, and Remove
 * clears both.
 */
namespace Zenleza.OC.OCMS.WorkflowEditor
{
	
	using System;
	using System.Collections;
	
	using Zenleza.OC.Core;
	using Zenleza.OC.Design.Common;
	/// <summary>
	/// Maps the activities of projects to their interview proxies.
	/// </summary>
	public class ProxyList
	{
		private Hashtable _projectHash = new Hashtable();
		private Hashtable _activityHash = new Hashtable();

		/// <summary>
		/// Holds the single instance of the ProxyList.
		/// </summary>
		public static readonly ProxyList Instance = new ProxyList();

		private ProxyList()
		{}

		/// <summary>
		/// Reading gives null when either the project or the activity has no entry. Writing creates
		/// the project's table on first use.
		/// </summary>
		public IInterviewProxy this[Project prj, Activity owner]
		{
			get
			{
				if( !_projectHash.ContainsKey(prj) )
					return null;
				Hashtable h = _projectHash[prj] as Hashtable;
				if( !h.ContainsKey(owner) )
					return null;
				return h[owner] as IInterviewProxy;
			}
			set
			{
				Hashtable h = null;
				if( !_projectHash.ContainsKey(prj) )
				{
					h = new Hashtable();
					_projectHash.Add(prj, h);
				}
				else
				{
					h = _projectHash[prj] as Hashtable;
				}
				
				if( h.ContainsKey(owner) )
				{
					h[owner] = value;
				}
				else
				{
					h.Add(owner, value);
				}
				
				// The reverse entry lets this[proxy] find the activity. If the proxy is already
				// mapped, its activity is replaced.
				if( _activityHash.ContainsKey(value) )
				{
					_activityHash[value] = owner;
				}
				else
				{
					_activityHash.Add(value, owner);
				}
			}
		}

		public Activity this[IInterviewProxy proxy]
		{
			get
			{
				if( _activityHash.ContainsKey(proxy) )
					return _activityHash[proxy] as Activity;
				return null;
			}
		}

		/// <summary>
		/// Finds the project through the activity's Owner. Returns false and changes nothing if the
		/// project, the activity or the proxy's reverse entry is absent. Drops the project's table
		/// once it is empty.
		/// </summary>
		public bool Remove(Activity owner)
		{
			//should be able to locate activity in 2 lookups
			if( !_projectHash.ContainsKey(owner.Owner) )
				return false;
			Project p = owner.Owner as Project;
			Hashtable h = _projectHash[p] as Hashtable;
			if( !h.ContainsKey(owner) )
				return false;
			IInterviewProxy proxy = h[owner] as IInterviewProxy;
			if( !_activityHash.ContainsKey(proxy) )
				return false;
			_activityHash.Remove(proxy);
			h.Remove(owner);
			if( h.Count<1 )
				_projectHash.Remove(p);
			return true;
		}

		/// <summary>
		/// An unknown project yields an empty array, not null.
		/// </summary>
		public IInterviewProxy[] GetProxies(Project prj)
		{
			if( !_projectHash.ContainsKey(prj) )
				return new IInterviewProxy[0];

			Hashtable h = _projectHash[prj] as Hashtable;
			ArrayList list = new ArrayList();
			foreach( Activity a in h.Keys )
			{
				list.Add(h[a]);
			}
			return list.ToArray(typeof(IInterviewProxy)) as IInterviewProxy[];
		}
	}
}
