using Xunit;

// The tests share the saved connection settings and the pseudo-terminals of the stand-ins.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
