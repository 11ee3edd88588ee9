// Stand-in for the billing SDK's namespace com.js, written for this project's host. The game only
// has `using com.js;` (NGUI_MatchRank.cs) and uses nothing from it; this type just makes the
// namespace exist. Part of the billing stand-in, which never grants a purchase.
namespace com.js
{
    internal static class ComJsNamespace
    {
    }
}
