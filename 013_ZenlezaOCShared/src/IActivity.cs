/*
 * Extends the item base contract with a read-write decimal duration.
 */
namespace Zenleza.OC.Shared
{
    public interface IActivity : IItemBase
    {
        decimal Duration { get; set; }
    }
}
