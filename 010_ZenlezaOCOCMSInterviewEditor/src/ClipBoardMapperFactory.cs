/*
 * Serves as a process-wide singleton that hands out clipboard mappers. The system-clipboard mapper
 * is registered under typeof(INode), and in-memory cache mappers are created lazily for any other
 * key object. ClearCache empties the table and then re-registers the INode mapper so that
 * GetClipBoardMapper keeps working.
 */
using System;
using System.Collections;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.OCMS.InterviewEditor
{
	/// <summary>
	/// Provides the clipboard and cache mappers.
	/// </summary>
	public class ClipBoardMapperFactory
	{

		#region Fields
		public static readonly ClipBoardMapperFactory Instance = new ClipBoardMapperFactory();
        private IDictionary _mappers = new Hashtable();
		#endregion

		#region Ctor
        
        private ClipBoardMapperFactory()
		{
			LoadStaticMappers();
		}

		#endregion Ctor

		#region Methods
		protected void LoadStaticMappers()
		{
			_mappers.Add(typeof(INode), new InterviewItemClipBoardMapper());
		}
		
		public IClipBoardMapper GetClipBoardMapper(Type type)
		{

			// Any type other than INode yields null.
			if(type == typeof(INode))
			{
				return (IClipBoardMapper)_mappers[typeof(INode)];
			}

			return null;
		}

		public IClipBoardMapper GetCacheMapper(object obj)
		{
			if(_mappers.Contains(obj))
			{
				return (IClipBoardMapper)_mappers[obj];
			}


			// A new cache mapper is created on first request for a key and reused after that. A
			// key of typeof(INode) returns the clipboard mapper instead.
			InterviewItemCacheMapper mapper = new InterviewItemCacheMapper();
			_mappers.Add(obj, mapper);
			return mapper;
		}

		public void ClearCache()
		{
			_mappers.Clear();
			LoadStaticMappers();
		}
		#endregion
	}
}
