// Stand-in for the host's registry wrapper (PPL_Lib.PPLMain.PPLRegistry): per-user settings kept in the
// current user's registry (under Mono, its registry folder in the user's home).
namespace PPL_Lib
{
    public partial class PPLMain
    {
        public static partial class PPLRegistry
        {
            public static class Registry
            {
                public static readonly RegistryKey CurrentUser = new RegistryKey(Microsoft.Win32.Registry.CurrentUser);
            }

            public class RegistryKey
            {
                private readonly Microsoft.Win32.RegistryKey cKey;

                internal RegistryKey(Microsoft.Win32.RegistryKey pKey)
                {
                    cKey = pKey;
                }

                public RegistryKey OpenSubKey(string pName)
                {
                    // The subkey is opened for writing here, unlike
                    // Microsoft.Win32.RegistryKey.OpenSubKey called with a name alone, which opens
                    // it read-only.
                    Microsoft.Win32.RegistryKey lKey = cKey.OpenSubKey(pName, true);
                    return lKey == null ? null : new RegistryKey(lKey);
                }

                public RegistryKey CreateSubKey(string pName)
                {
                    return new RegistryKey(cKey.CreateSubKey(pName));
                }

                public object GetValue(string pName, object pDefault)
                {
                    return cKey.GetValue(pName, pDefault);
                }

                public void SetValue(string pName, object pValue)
                {
                    cKey.SetValue(pName, pValue);
                }
            }
        }
    }
}
