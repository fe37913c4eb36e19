// The game and its stand-ins keep static state (singletons, the engine's objects and clock), so
// the test collections run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
