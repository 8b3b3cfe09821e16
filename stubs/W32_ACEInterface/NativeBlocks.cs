// Stand-in for the native W32_ACEInterface library: its data blocks, opaque to managed code.
// The sizes cover the offsets that ACEAPITest.Compare reads.
using System.Runtime.InteropServices;

// A string handle of the string table, as GetLabelText takes it.
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct AceLabelHandle
{
}

// Day, month and year, one int each.
[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct DateC
{
}

// Name string handle at 0, label handle at 4, DateC blocks at 8 and 532.
[StructLayout(LayoutKind.Sequential, Size = 544)]
public struct LockoutInfo
{
}

// Three ints at 1024, 1028 and 1032.
[StructLayout(LayoutKind.Sequential, Size = 1036)]
public struct SpecialDateT
{
}

// Three ints at 512, 516 and 520.
[StructLayout(LayoutKind.Sequential, Size = 524)]
public struct IntervalT
{
}

// PERSID string handle at 0, LASTNAME string handle at 4, DATEOFBIRTH DateC at 8.
[StructLayout(LayoutKind.Sequential, Size = 20)]
public struct Persons
{
}
