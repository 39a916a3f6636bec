// Stand-in for UniRx namespaces the scripts only import: UniRx.InternalUtil, UniRx.Async, UniRx.Async.Triggers.
namespace UniRx.InternalUtil { internal static class Placeholder { } }
namespace UniRx.Async.Triggers { internal static class Placeholder { } }
