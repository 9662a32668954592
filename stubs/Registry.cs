// Stand-in for the phone's native registry libraries, vcREG (lumia: rset) and DevProgram
// (DevProgramReg: ReadString): one registry, held in memory for the run and shared by the two.
// Keys and value names are case-insensitive, as in the registry.
using System;
using System.Collections.Generic;

namespace DevProgram
{
    // rset's hive 1 is this same hive
    public enum RegistryHive { LocalMachine = 1 }

    public static class DevProgramReg
    {
        // the values by hive, key and value name
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal static string Path(uint hive, string key, string name)
        {
            return hive + "\\" + key.TrimEnd('\\') + "\\\\" + name;
        }

        // A key or a value that isn't there throws, and so does a value that isn't text.
        public static void ReadString(RegistryHive hive, string key, string name, out string value)
        {
            if (!values.TryGetValue(Path((uint)hive, key, name), out object stored))
                throw new KeyNotFoundException("No value " + name + " under " + key);
            value = (string)stored;
        }
    }
}

namespace vcREG
{
    public class lumia
    {
        const uint REG_SZ = 1, REG_DWORD = 4;
        bool initialized;

        public void RPC_Init()
        {
            initialized = true;
        }

        // Writes REG_SZ as its text and REG_DWORD as the number its text gives.
        public void rset(uint hive, string key, string name, uint type, string data, uint flags)
        {
            if (!initialized)
                throw new InvalidOperationException("RPC_Init has not been called");
            if (type == REG_SZ)
                DevProgram.DevProgramReg.values[DevProgram.DevProgramReg.Path(hive, key, name)] = data;
            else if (type == REG_DWORD)
                DevProgram.DevProgramReg.values[DevProgram.DevProgramReg.Path(hive, key, name)] = uint.Parse(data);
            else
                throw new ArgumentException("Unsupported value type " + type);
        }
    }
}
