// Stand-in for the .NET registration tool (RegAsm.exe): for "<dll>" /codebase it writes the COM
// class entries of each COM-visible class with a Guid under HKCR and calls the class's
// [ComRegisterFunction] methods. Exit code 0, or 1 with a message on failure.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;

class RegAsm
{
    static int Main(string[] args)
    {
        try
        {
            string path = Path.GetFullPath(args[0]);
            Assembly assembly = Assembly.LoadFrom(path);
            foreach (Type type in assembly.GetExportedTypes())
            {
                ComVisibleAttribute visible = type.GetCustomAttribute<ComVisibleAttribute>() ?? assembly.GetCustomAttribute<ComVisibleAttribute>();
                // Classes without a Guid attribute are skipped here, whereas RegAsm itself
                // registers them under a generated CLSID.
                if (!type.IsClass || (visible != null && !visible.Value) || type.GetCustomAttribute<GuidAttribute>() == null)
                    continue;
                string clsid = type.GUID.ToString("B").ToUpperInvariant();
                ProgIdAttribute progIdAttribute = type.GetCustomAttribute<ProgIdAttribute>();
                string progId = progIdAttribute != null ? progIdAttribute.Value : type.FullName;
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey("CLSID\\" + clsid))
                {
                    key.SetValue(null, type.FullName);
                    // Only the unversioned InprocServer32 values are written; RegAsm also writes
                    // them under a subkey named after the assembly version.
                    using (RegistryKey server = key.CreateSubKey("InprocServer32"))
                    {
                        server.SetValue(null, "mscoree.dll");
                        server.SetValue("ThreadingModel", "Both");
                        server.SetValue("Class", type.FullName);
                        server.SetValue("Assembly", assembly.FullName);
                        server.SetValue("RuntimeVersion", assembly.ImageRuntimeVersion);
                        if (Array.IndexOf(args, "/codebase") > 0)
                            server.SetValue("CodeBase", new Uri(path).AbsoluteUri);
                    }
                    using (RegistryKey progIdKey = key.CreateSubKey("ProgId"))
                        progIdKey.SetValue(null, progId);
                }
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(progId))
                {
                    key.SetValue(null, type.FullName);
                    using (RegistryKey clsidKey = key.CreateSubKey("CLSID"))
                        clsidKey.SetValue(null, clsid);
                }
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (method.IsDefined(typeof(ComRegisterFunctionAttribute)))
                        method.Invoke(null, new object[] { type });
                }
            }
            return 0;
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("RegAsm : error : " + (ex.InnerException ?? ex).Message);
            return 1;
        }
    }
}
