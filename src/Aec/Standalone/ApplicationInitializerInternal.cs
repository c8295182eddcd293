/*
 * Wraps the native standalone runtime library. Initialize finds the library beside the executing
 * assembly, loads it by full path, and then runs native and managed initialization in that order.
 * Because the module is already loaded, the later P/Invoke calls resolve to it. The string
 * accessors turn native UTF-16 pointers into managed strings.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;

namespace Autodesk.Aec.Standalone
{
    internal static class ApplicationInitializerInternal
    {
        public enum Product : uint { None = 0, Acad = 1, Aec = 3, Aecb = 7, AOem = 0x80000000 }

        /// <summary>
        /// This entry point is imported by export ordinal, not by name.
        /// </summary>
        [DllImport("AecStandalone.dll", EntryPoint = "#101")] 
        private static extern bool AecStandaloneInitializeNativeInternal(int major, int minor, Product minimumRequired);
        [DllImport("AecStandalone.dll", EntryPoint = "AecStandaloneInitializeManaged")]
        private static extern bool AecStandaloneInitializeManaged();
        [DllImport("AecStandalone.dll", EntryPoint = "AecStandaloneCurrentLanguage")]
        private static extern IntPtr AecStandaloneCurrentLanguage();
        [DllImport("AecStandalone.dll", EntryPoint = "AecStandaloneProductRootDirectory")]
        private static extern IntPtr AecStandaloneProductRootDirectory();
        [DllImport("AecStandalone.dll", EntryPoint = "AecStandaloneProductRootMachineKey")]      
        private static extern IntPtr AecStandaloneProductRootMachineKey();

        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern IntPtr LoadLibrary(string lpFileName);
        public static bool Initialize(Product product)
        {
            var directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (string.IsNullOrEmpty(directory))
            {
                // A false result from Initialize means the library was never loaded or
                // initialized, so the accessors below cannot be relied on.
                return false;
            }
            var dllPath = Path.Combine(directory, "AecStandalone.dll");
            if(!File.Exists(dllPath))
            {
                return false;
            }
            LoadLibrary(dllPath);
            var assemblyName = Assembly.GetExecutingAssembly().GetName();
            if (!AecStandaloneInitializeNativeInternal(assemblyName.Version.Major, assemblyName.Version.Minor, product))
            {
                return false;
            }
            return AecStandaloneInitializeManaged();
        }
        public static string Language()
        {
            // PtrToStringUni returns null for a zero pointer, so this and the two accessors below
            // can return null.
            return Marshal.PtrToStringUni(AecStandaloneCurrentLanguage());
        }
        public static string RootDirectory()
        {
            return Marshal.PtrToStringUni(AecStandaloneProductRootDirectory());
        }
        public static string RootMachineKey()
        {
            return Marshal.PtrToStringUni(AecStandaloneProductRootMachineKey());
        }
    }
}
