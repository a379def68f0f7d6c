/*
 * Holds a script's name, version, content and language as settable strings.
 */
using System;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Nodes{
	public interface IScript {
		string Name { get; set; }
		string Version { get; set; }
		string Content { get; set; }
		string Language { get; set; }
	}
}
