using Xunit;

// The host tests start the designer's process-wide singletons (plug-in facade, localization,
// configuration), which the framework and localization tests also change: the test classes run
// one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
