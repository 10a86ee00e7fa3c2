// The engine stand-in is global static state, so test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
