using Xunit;

// The program's settings, singletons and user-data folders are process-wide, so test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
