/*
 * Groups four unsigned 32-bit values into one value type with no methods.
 */
using UnityEngine;

internal struct ABCDStruct
{
	public uint A;
	public uint B;
	public uint C;
	public uint D;
}
