// Stands in for the StructureMap 2.x "TheDefault.IsThis(...)" expression; hands on to StructureMap 4.7.1.
using StructureMap.Configuration.DSL.Expressions;
using StructureMap.Pipeline;

namespace StructureMap
{
    /// <summary>
    /// Sets the default instance of a plugin family.
    /// </summary>
    public class DefaultExpression<TPluginType>
    {
        private readonly CreatePluginFamilyExpression<TPluginType> _expression;

        public DefaultExpression(CreatePluginFamilyExpression<TPluginType> expression)
        {
            _expression = expression;
        }

        /// <summary>
        /// Uses this object as the default instance.
        /// </summary>
        public void IsThis(TPluginType instance)
        {
            _expression.UseInstance(new ObjectInstance(instance));
        }
    }
}
