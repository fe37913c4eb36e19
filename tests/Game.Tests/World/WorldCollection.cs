using Xunit;

namespace Game.Tests.World
{
    // The world tests build GameObjects and singletons, which the engine stand-in keeps process-wide, so they run one at a time.
    [CollectionDefinition("World", DisableParallelization = true)]
    public class WorldCollection
    {
    }
}
