/*
 * Holds a resource's name, display text and description; the shorter constructors fill missing
 * text and description with empty strings, and all three stay writable.
 */
namespace Zenleza.OC.OCMS.Plugins.Dialogs
{
  public class ResourceDescriptor
  {
    public ResourceDescriptor(string name)
      : this(name, string.Empty, string.Empty)
    {
    }

    public ResourceDescriptor(string name, string text)
      : this(name, text, string.Empty)
    {
    }

    public ResourceDescriptor(string name, string text, string description)
    {
      Name = name;
      Text = text;
      Description = description;
    }

    public string Name { get; set; }
    public string Text { get; set; }
    public string Description { get; set; }

  }
}
