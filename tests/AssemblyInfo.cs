// The tests drive one engine stand-in (static frame loop, scene, time): they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
