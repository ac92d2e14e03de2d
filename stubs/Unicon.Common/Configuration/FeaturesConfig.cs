// Stand-in for the outside library Unicon.Common (no registry serves it): optional features, switched on by
// the setting of the same name set to "true" (see Settings).
namespace Unicon.Common.Configuration
{
    public enum FeaturesConfig
    {
        ResponseAdditionalDelays,
        ComparePortQuery,
        LoggingData
    }

    public static class FeaturesConfigHelpers
    {
        public static bool IsEnabled(FeaturesConfig feature)
        {
            return bool.TryParse(Settings.Get(feature.ToString()), out bool enabled) && enabled;
        }
    }
}
