// Stand-in for the outside library Unicon.Common (no registry serves it): where the replacement reads its
// settings. An environment variable (the key, or the key with '_' for '.') wins over the appSettings key of the
// same name in the program's .config.
using System;
using System.Configuration;

namespace Unicon.Common.Configuration
{
    public static class Settings
    {
        public static string Get(string key, string defaultValue = null)
        {
            string value = Environment.GetEnvironmentVariable(key) ?? Environment.GetEnvironmentVariable(key.Replace('.', '_'));
            if (string.IsNullOrEmpty(value))
            {
                value = ConfigurationManager.AppSettings[key];
            }
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
