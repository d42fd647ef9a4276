// Stand-ins for UnityEngine.Advertisements and UnityEngine.Purchasing: the scripts only import them, so
// each namespace holds one empty type. No ad is shown and nothing is sold.
namespace UnityEngine.Advertisements
{
    public static class AdsStandIn { }
}

namespace UnityEngine.Purchasing
{
    public static class StoreStandIn { }
}
