/*
 * Describes a node type that can be created: its name, merge index, keyboard shortcut and Type,
 * plus a factory that builds an instance under a parent using a default layout.
 */
using System;
using System.Windows.Forms;

using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;

namespace Zenleza.OC.Design.Interview.Business.Services
{
	public interface IInterviewNodeTypeSpecifier
	{
		string Name{get;}
		
		int MergeIndex {get;}
		
		Shortcut Shortcut { get;}
		
		Type Type { get;}
		
		INode CreateInstance(INode parent, DefaultLayoutStore defaultLayout);
	}
}
