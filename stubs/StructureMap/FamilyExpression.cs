// Stands in for the StructureMap 2.x plugin-family expression that ForRequestedType returns; hands on to StructureMap 4.7.1.
using StructureMap.Configuration.DSL.Expressions;
using StructureMap.Pipeline;

namespace StructureMap
{
    /// <summary>
    /// The 2.x form of a plugin family registration: CacheBy sets the scope, TheDefault the default instance.
    /// </summary>
    public class FamilyExpression<TPluginType>
    {
        private readonly CreatePluginFamilyExpression<TPluginType> _expression;

        public FamilyExpression(CreatePluginFamilyExpression<TPluginType> expression)
        {
            _expression = expression;
        }

        public FamilyExpression<TPluginType> CacheBy(InstanceScope scope)
        {
            _expression.LifecycleIs(ToLifecycle(scope));
            return this;
        }

        public DefaultExpression<TPluginType> TheDefault
        {
            get { return new DefaultExpression<TPluginType>(_expression); }
        }

        internal static ILifecycle ToLifecycle(InstanceScope scope)
        {
            switch (scope)
            {
                case InstanceScope.Singleton:
                    return Lifecycles.Singleton;
                case InstanceScope.ThreadLocal:
                    return Lifecycles.ThreadLocal;
                case InstanceScope.Unique:
                    return Lifecycles.Unique;
                default:
                    return Lifecycles.Transient;
            }
        }
    }
}
