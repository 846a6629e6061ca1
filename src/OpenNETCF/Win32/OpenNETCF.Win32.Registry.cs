/*
 * Names the four predefined registry root keys as unsigned 32-bit handle values.
 */
using Microsoft.Win32;


namespace OpenNETCF.Win32
{
    internal enum RootKeys : uint
    {
        ClassesRoot  = 0x80000000,
        CurrentUser  = 0x80000001,
        LocalMachine = 0x80000002,
        Users        = 0x80000003
    }
}
