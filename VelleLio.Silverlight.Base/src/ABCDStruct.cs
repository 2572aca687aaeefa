/*
 * Groups four unsigned 32-bit values as public mutable fields of one struct.
 */
using System;

internal struct ABCDStruct
{
    public UInt32 A;
    public UInt32 B;
    public UInt32 C;
    public UInt32 D;
}
