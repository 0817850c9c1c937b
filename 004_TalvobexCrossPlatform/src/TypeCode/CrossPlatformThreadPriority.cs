/*
 * Priority levels for ICrossPlatformThread; Undefined takes the zero value, ahead of Highest.
 */
using System;

namespace Talvobex.CrossPlatform.TypeCode
{
    public enum CrossPlatformThreadPriority
    {
        Undefined,
        Highest,
        AboveNormal,
        Normal,
        BelowNormal,
        Lowest
    }
}
