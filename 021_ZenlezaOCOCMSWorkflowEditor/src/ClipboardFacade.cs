namespace Zenleza.OC.OCMS.WorkflowEditor
{
	using System;
	using System.Collections;
	using Zenleza.OC.Core;

	/// <summary>
	/// The clipboard of the workflow editor. Copy hands the object to the mapper registered for its
	/// type; Paste and CanPaste ask the mapper that took the last copy.
	/// </summary>
	internal sealed class ClipboardFacade
	{
		public static readonly ClipboardFacade Instance = new ClipboardFacade();

		private readonly Hashtable _mappers = new Hashtable();
		private IClipBoardMapper _current;

		private ClipboardFacade()
		{
			_mappers.Add(typeof(ItemBase), ItemBaseClipBoardMapper.Instance);
			_mappers.Add(typeof(Purpose), PurposeClipBoardMapper.Instance);
		}

		public void Copy(object obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			IClipBoardMapper mapper = GetMapper(obj.GetType());
			if (mapper == null)
			{
				throw new NotSupportedException(obj.GetType().FullName);
			}
			mapper.Copy(obj);
			_current = mapper;
		}

		public object Paste(object target)
		{
			if (_current == null)
			{
				throw new InvalidOperationException("The clipboard is empty.");
			}
			return _current.Paste(target);
		}

		public bool CanPaste(object target)
		{
			return target != null && _current != null && _current.HasData && _current.CanPaste(target);
		}

		private IClipBoardMapper GetMapper(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				IClipBoardMapper mapper = (IClipBoardMapper)_mappers[t];
				if (mapper != null)
				{
					return mapper;
				}
			}
			return null;
		}
	}
}
