using Xunit;

// The app holds static state (database connection, settings, popups): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
