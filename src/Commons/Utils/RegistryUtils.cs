namespace IXVEVO.TouchpointAnalyticsClient.Commons.Utils
{
    using Microsoft.Win32;

    /// <summary>Reads the Windows registry</summary>
    public static class RegistryUtils
    {
        /// <summary>The value as text, null where the key or the value is missing</summary>
        public static string ReadValue(RegistryKey root, string subkey, string name)
        {
            using (var key = root.OpenSubKey(subkey))
            {
                return key?.GetValue(name)?.ToString();
            }
        }
    }
}
