/*
 * A feature toggle that, by its base class, is always switched on.
 */
using FeatureToggle.Core;

namespace Zenleza.OC.Design.Common.FeatureToggles
{
    public class FileElementFeatureToggle : AlwaysOnFeatureToggle
    {
    }
}
