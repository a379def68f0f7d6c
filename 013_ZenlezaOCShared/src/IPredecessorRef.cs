/*
 * Links a predecessor item to its successor within an owner project.
 */
namespace Zenleza.OC.Shared
{
	public interface IPredecessorRef: IEntity
	{
		void InitNew(IItemBase successor, IItemBase predecessor);
		IItemBase Predecessor { get; set; }
		IItemBase Successor { get; set; }
		bool NestedReset { get; set; }
		IProject Owner { get;}
	}
}
