using Xunit;

// The programs keep their connections in static fields (ConexaoFactory, Gerenciador), so the tests
// run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
