// Unity's world is static: tests that run frames run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
