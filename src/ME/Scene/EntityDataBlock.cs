/*
 * Flags for entity data blocks; Shadow | Ground is 3.
 */
using System;

namespace ME.Scene
{
    [Flags]
    public enum EntityDataBlock
    {
        None = 0x0000,
        Shadow = 0x0001,
        Ground = 0x0002,
    }
}
