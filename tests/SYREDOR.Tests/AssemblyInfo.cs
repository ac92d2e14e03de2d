using Xunit;

// The Modbus engine keeps one lock across all instances and the forms share static state,
// so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
