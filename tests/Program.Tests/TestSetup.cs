using Xunit;

// The engine stand-in is one world per process: tests run one at a time, each on a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
