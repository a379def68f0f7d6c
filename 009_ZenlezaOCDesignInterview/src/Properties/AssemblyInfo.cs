using Zenleza.OC.Design.Common.CustomProperties;

// Questionnaire records these in the questionnaires it saves, as the oldest designer and runtime
// versions that can read them; it reads them from this assembly.
[assembly: AssemblyMinimumFrontendVersion("1.0.0.0")]
[assembly: AssemblyMinimumBackendVersion("1.0.0.0")]
