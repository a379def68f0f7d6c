// Stands in for StructureMap 2.x's EnrichWith (absent from StructureMap 4.7.1); hands on to 4.7.1's DecorateAllWith.
using System;
using StructureMap.Configuration.DSL.Expressions;

namespace StructureMap.Interceptors
{
    public static class EnrichmentExtensions
    {
        /// <summary>
        /// Wraps every instance of the family in the object that the handler returns; the handler
        /// registered last wraps outermost.
        /// </summary>
        public static CreatePluginFamilyExpression<TPluginType> EnrichWith<TPluginType>(
            this CreatePluginFamilyExpression<TPluginType> expression, Func<IContext, TPluginType, TPluginType> handler)
        {
            return expression.DecorateAllWith("EnrichWith", handler, null);
        }
    }
}
