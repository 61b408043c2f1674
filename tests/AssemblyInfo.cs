using Xunit;

// DataLog, Function and dataFunction keep static state, and the link tests start processes.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
