// Stand-in for the iOS keychain plug-in (FSG.iOSKeychain): a device store that can't be had here, kept in
// memory. A key never set reads as empty.
using System.Collections.Generic;

namespace FSG.iOSKeychain
{
    public static class Keychain
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string GetValue(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : "";
        }

        public static void SetValue(string key, string value)
        {
            values[key] = value;
        }
    }
}
