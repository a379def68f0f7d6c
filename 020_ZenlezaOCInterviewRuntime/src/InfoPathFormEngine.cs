/*
 * Form engine for InfoPath, named "infopath" with id 1. Each session it creates reads the runtime
 * configuration again, and the item serves as the owner whose static data sets the caching flags.
 */
using Zenleza.OC.Interview.Runtime.InfoPath;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Interview.Runtime
{
    public class InfoPathFormEngine : FormEngine, IFormEngine
    {
        public override string EngineName
        {
            get { return "infopath"; }
        }

        public override int EngineId
        {
            get { return 1; }
        }
        
        public override void RegisterNewItem(IItemBase item)
        {
        }

        public override IInterviewSession CreateSession(IItemBase item, string interviewSession)
        {
            var configuration = InterviewRuntimeSection.GetConfiguration();
            return new InfoPathInterviewSessionAdapter(item.PlanningRef, item.Owner.ProjectId, configuration.InfoPathTemplateServerSection, configuration.PlatformCulture, interviewSession, item, item.Owner.Variables);
        }
    }
}
