// tests share the engine stand-in's static state: one at a time
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
