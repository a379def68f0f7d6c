namespace Zenleza.OC.Interview.Runtime.InfoPath
{
    static partial class InfoPathFormRepository
    {
    }
}
