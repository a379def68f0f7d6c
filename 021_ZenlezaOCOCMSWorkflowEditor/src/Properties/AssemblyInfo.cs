using Zenleza.OC.Design.Common.CustomProperties;

// The lowest server versions that can run the projects this editor writes (ProjectCustomPropertiesWrapper).
[assembly: AssemblyMinimumFrontendVersion("1.0.0.0")]
[assembly: AssemblyMinimumBackendVersion("1.0.0.0")]
