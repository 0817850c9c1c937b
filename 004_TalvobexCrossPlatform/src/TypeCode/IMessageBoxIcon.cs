/*
 * Icons available to IMessageBox; Undefined occupies the zero value, before the named icon kinds.
 */
using System;

namespace Talvobex.CrossPlatform.TypeCode
{
    public enum IMessageBoxIcon
    {
        Undefined,
        Asterisk,
        Error,
        Exclamation,
        Hand,
        Information,
        None,
        Question,
        Stop,
        Warning
    }
}
