/*
 * Wraps a map node so its element and field can be edited as properties, with each change done as
 * an undoable command. Both setters build a SetValueCommand and run it on the command stack taken
 * from the root of a node's tree. Element looks up the stack from the seed and throws if there is
 * none. Field looks it up from the map's current element and runs the command directly when no
 * stack is found. ToString shows the field text.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Formdata.TypeConverters;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Interface.Providers;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
  public class MapProperties : ISeedNodeProvider
  {
    public MapProperties(IMap map, INode seed)
    {
      // Only the seed is checked; a null map is accepted, and any later read through Node would
      // then throw.
      if (seed == null)
      {
        throw new ArgumentNullException("seed");
      }

      _map = map;
      _seed = seed;
    }

    [Browsable(false)]
    public INode Seed
    {
      get { return _seed; }
    }

    [LocalizedName("Element_txt", typeof(MapProperties))]
    [Editor(typeof(InputElementNodeSelector), typeof(UITypeEditor))]
    [TypeConverter(typeof(NodeTypeConverter))]
    [DefaultValue(null)]
    [LocalizedDescription("Element_desc", typeof(MapProperties))]
    public IElement Element
    {
      get { return Node.Element; }
      set
      {
        IUndoableCommand undoableCommand = new SetValueCommand(Node, value, "Element");
        // The stack is found through the seed rather than the map's element, so it does not depend
        // on an element already being set.
        CommandStack stack = GetCommandStack(_seed);
        if (stack == null)
        {
          throw new NoNullAllowedException("Missing Command Stack");
        }

        stack.Execute(undoableCommand);
      }
    }

    [LocalizedDescription("Field_desc", typeof(MapProperties))]
    [DefaultValue("")]
    [LocalizedName("Field_txt", typeof(MapProperties))]
    public string Field
    {
      get { return Node.Field; }
      set
      {
        IUndoableCommand undoableCommand = new SetValueCommand(Node, value, "Field");
        // The stack is found through the current element, so when Element is null the change is
        // applied at once without going onto a stack.
        CommandStack stack = GetCommandStack(Node.Element);
        if (stack != null)
        {
          stack.Execute(undoableCommand);
        }
        else
        {
          undoableCommand.Execute();
        }
      }
    }

    [Browsable(false)]
    public IMap Node
    {
      get { return _map; }
    }

    public override string ToString()
    {
      return Field;
    }

    /// <summary>
    /// Gets the command stack.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <returns></returns>
    private CommandStack GetCommandStack(INode element)
    {
      if (element == null)
      {
        return null;
      }

      // The service is asked for at the root of the element's tree; if the root offers none, null
      // is returned.
      var commandStackService =
        (ICommandStackService)element.FindRoot().GetService(typeof(ICommandStackService));
      if (commandStackService == null)
      {
        return null;
      }

      return commandStackService.CommandStack;
    }

    /// <summary>
    /// The map
    /// </summary>
    protected IMap _map;

    /// <summary>
    /// The _seed
    /// </summary>
    private readonly INode _seed;
  }
}
