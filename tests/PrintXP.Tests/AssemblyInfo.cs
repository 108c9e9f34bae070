using Xunit;

// Tests share the working directory, environment variables and devices.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
