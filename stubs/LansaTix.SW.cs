// Stand-in for the CAD add-in (LansaTix.SW.dll) in the download server's package: one COM-visible
// class whose registration function writes what the add-in itself registers for the CAD program.
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace LansaTix.SW
{
    [ComVisible(true)]
    [Guid("3724EF89-BF55-4511-BC11-BA6B4B617E6A")]
    [ProgId("LansaTix.SW.SwAddin")]
    public class SwAddin
    {
        [ComRegisterFunction]
        public static void RegisterFunction(Type type)
        {
            string clsid = type.GUID.ToString("B").ToUpperInvariant();
            using (RegistryKey addin = Registry.LocalMachine.CreateSubKey("SOFTWARE\\SolidWorks\\Addins\\" + clsid))
            {
                addin.SetValue(null, 0, RegistryValueKind.DWord);
                addin.SetValue("Title", "大国工匠");
                addin.SetValue("Description", "大国工匠");
            }
            using (RegistryKey startup = Registry.CurrentUser.CreateSubKey("Software\\SolidWorks\\AddInsStartup\\" + clsid))
            {
                startup.SetValue(null, 1, RegistryValueKind.DWord);
            }
        }
    }
}
