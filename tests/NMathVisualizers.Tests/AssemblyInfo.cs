using Xunit;

// WinForms controls under Mono are created on one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
