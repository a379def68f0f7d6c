/*
 * Holds a message text and an optional node it refers to. The one-argument constructor leaves Node
 * null, and ToString returns only the text, so the node never shows up in it.
 */
using System;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Services
{
	[Serializable]
    public struct OCMSMessage
	{
		public OCMSMessage(string text, INode node)
		{
			_text = text;
			_node = node;
		}
		public OCMSMessage(string text)
		{
			_text = text;
			_node = null;
		}
		
		private INode _node;
		public INode Node
		{
			get
			{return _node;}
			set
			{_node = value;}
		}

		private string _text;
		public string Text
		{
			get
			{return _text;}
			set
			{_text = value;}
		}

		public override string ToString()
		{return _text;}
	}
}
