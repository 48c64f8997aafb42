// Stand-in for the Windows runtime installers that the download server hands out as
// Environment/NDP452-KB2901907-x86-x64.exe and Environment/vc_redist.x86.exe. Run under the .NET
// Framework installer's name it records the Release value of .NET Framework 4.5.2 (379893) in the
// registry, as the real one does; under the other name it changes nothing. Exit code 0.
using System;
using System.IO;
using Microsoft.Win32;

class RuntimeSetup
{
    static void Main()
    {
        if (Path.GetFileName(Environment.GetCommandLineArgs()[0]).StartsWith("NDP452"))
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
                key.SetValue("Release", 379893, RegistryValueKind.DWord);
        }
    }
}
