/*
 * Button layouts available to IMessageBox; Undefined occupies the zero value an uninitialized enum
 * holds.
 */
using System;

namespace Talvobex.CrossPlatform.TypeCode
{
    public enum IMessageBoxButtons
    {
        Undefined,
        AbortRetryIgnore,
        OK,
        OKCancel,
        RetryCancel,
        YesNo,
        YesNoCancel
    }
}
