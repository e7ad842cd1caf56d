// The engine stand-in runs one game per process: the tests take turns.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
