// The game keeps its state in statics (the engine loop, the connection, the grid's pools), so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
