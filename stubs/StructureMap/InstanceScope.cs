// Stands in for StructureMap 2.x's InstanceScope (absent from StructureMap 4.7.1); each scope hands on to a 4.7.1 lifecycle.
namespace StructureMap
{
    /// <summary>
    /// How long the container keeps an instance it has built.
    /// </summary>
    public enum InstanceScope
    {
        PerRequest,
        Singleton,
        ThreadLocal,
        Unique,
        Transient
    }
}
