// Stand-in for the Windows registry, which these machines lack: only the members that Utils calls.
// The keys live in the folder named by the environment variable REGISTRY_ROOT: a subkey is a
// subfolder ('\' in a key name separates folders) and a value is a file of that name holding the
// value's text. Compiled into the library only when it is not built on Windows.
using System;
using System.IO;

namespace Microsoft.Win32
{
    internal static class Registry
    {
        public static RegistryKey LocalMachine
        {
            get
            {
                return new RegistryKey(Environment.GetEnvironmentVariable("REGISTRY_ROOT"));
            }
        }
    }

    internal class RegistryKey : IDisposable
    {
        private readonly string _folder;

        internal RegistryKey(string folder)
        {
            _folder = folder;
        }

        public RegistryKey OpenSubKey(string name)
        {
            // Without REGISTRY_ROOT the registry is empty.
            if (_folder == null)
            {
                return null;
            }
            string folder = Path.Combine(_folder, Path.Combine(name.Split('\\')));
            return Directory.Exists(folder) ? new RegistryKey(folder) : null;
        }

        // A folder holds no handle, so there is nothing to release.
        public void Dispose()
        {
        }

        public object GetValue(string name)
        {
            string file = Path.Combine(_folder, name);
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }
    }
}
