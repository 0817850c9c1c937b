/*
 * Maps each ABECS response status reported by the pinpad to a display code string such as N012.
 * Each pair is held as a SmartEnum member whose Value is that string. FromResponseStatus finds the
 * member carrying a given status through the SmartEnum registry. A status without a member falls
 * back to Undefined's N999. Members are registered while the static fields are built, since each
 * constructor call adds itself to the shared registry.
 */
using Pinpad.Sdk.Commands;
using System.Linq;

namespace Talvobex.Core.Helpers.SmartEnums
{
    /// <summary>
    /// Name is the ABECS constant's text and Value is the N code. The registry keys on the instance
    /// itself, so two instances with equal fields are still separate entries.
    /// </summary>
    public sealed class PinpadCodeOffline : SmartEnum<PinpadCodeOffline, string>
    {
        /// <summary>
        /// The status this member answers for; FromResponseStatus compares against it with ==.
        /// </summary>
        public AbecsResponseStatus AbecsStatus { get; }

        /// <summary>
        /// The constructor is public, and each instance registers itself, as the static fields do.
        /// </summary>
        public PinpadCodeOffline(AbecsResponseStatus abecsStatus, string name, string value) : base(name, value)
        {
            // The base constructor has already registered this instance by this point. AbecsStatus
            // is set afterwards, which works because lookups read it only later, from the stored
            // instance.
            AbecsStatus = abecsStatus;
        }

        /// <summary>
        /// Each line pairs a status with its code. Adding a status only needs a new field here,
        /// since FromResponseStatus searches every registered member.
        /// </summary>
        public static readonly PinpadCodeOffline ST_ERRPKTSEC = new PinpadCodeOffline(AbecsResponseStatus.ST_ERRPKTSEC, "ST_ERRPKTSEC", "N009");
        public static readonly PinpadCodeOffline ST_INVCALL = new PinpadCodeOffline(AbecsResponseStatus.ST_INVCALL, "ST_INVCALL", "N010");
        public static readonly PinpadCodeOffline ST_INVPARM = new PinpadCodeOffline(AbecsResponseStatus.ST_INVPARM, "ST_INVPARM", "N011");
        public static readonly PinpadCodeOffline ST_TIMEOUT = new PinpadCodeOffline(AbecsResponseStatus.ST_TIMEOUT, "ST_TIMEOUT", "N012");
        public static readonly PinpadCodeOffline ST_CANCEL = new PinpadCodeOffline(AbecsResponseStatus.ST_CANCEL, "ST_CANCEL", "N013");
        public static readonly PinpadCodeOffline ST_MANDAT = new PinpadCodeOffline(AbecsResponseStatus.ST_MANDAT, "ST_MANDAT", "N019");
        public static readonly PinpadCodeOffline ST_TABVERDIF = new PinpadCodeOffline(AbecsResponseStatus.ST_TABVERDIF, "ST_TABVERDIF", "N020");
        public static readonly PinpadCodeOffline ST_TABERR = new PinpadCodeOffline(AbecsResponseStatus.ST_TABERR, "ST_TABERR", "N021");
        public static readonly PinpadCodeOffline ST_INTERR = new PinpadCodeOffline(AbecsResponseStatus.ST_INTERR, "ST_INTERR", "N040");
        public static readonly PinpadCodeOffline ST_MCDATAERR = new PinpadCodeOffline(AbecsResponseStatus.ST_MCDATAERR, "ST_MCDATAERR", "N041");
        public static readonly PinpadCodeOffline ST_ERRKEY = new PinpadCodeOffline(AbecsResponseStatus.ST_ERRKEY, "ST_ERRKEY", "N042");
        public static readonly PinpadCodeOffline ST_NOCARD = new PinpadCodeOffline(AbecsResponseStatus.ST_NOCARD, "ST_NOCARD", "N043");
        public static readonly PinpadCodeOffline ST_PINBUSY = new PinpadCodeOffline(AbecsResponseStatus.ST_PINBUSY, "ST_PINBUSY", "N044");
        public static readonly PinpadCodeOffline ST_RSPOVRFL = new PinpadCodeOffline(AbecsResponseStatus.ST_RSPOVRFL, "ST_RSPOVRFL", "N045");
        public static readonly PinpadCodeOffline ST_ERRCRYPT = new PinpadCodeOffline(AbecsResponseStatus.ST_ERRCRYPT, "ST_ERRCRYPT", "N046");
        public static readonly PinpadCodeOffline ST_DUMBCARD = new PinpadCodeOffline(AbecsResponseStatus.ST_DUMBCARD, "ST_DUMBCARD", "N060");
        public static readonly PinpadCodeOffline ST_ERRCARD = new PinpadCodeOffline(AbecsResponseStatus.ST_ERRCARD, "ST_ERRCARD", "N061");
        public static readonly PinpadCodeOffline ST_CARDINVALIDAT = new PinpadCodeOffline(AbecsResponseStatus.ST_CARDINVALIDAT, "ST_CARDINVALIDAT", "N067");
        public static readonly PinpadCodeOffline ST_CARDPROBLEMS = new PinpadCodeOffline(AbecsResponseStatus.ST_CARDPROBLEMS, "ST_CARDPROBLEMS", "N068");
        public static readonly PinpadCodeOffline ST_CARDINVDATA = new PinpadCodeOffline(AbecsResponseStatus.ST_CARDINVDATA, "ST_CARDINVDATA", "N069");
        public static readonly PinpadCodeOffline ST_CARDAPPNAV = new PinpadCodeOffline(AbecsResponseStatus.ST_CARDAPPNAV, "ST_CARDAPPNAV", "N070");
        public static readonly PinpadCodeOffline ST_CARDAPPNAUT = new PinpadCodeOffline(AbecsResponseStatus.ST_CARDAPPNAUT, "ST_CARDAPPNAUT", "N071");
        public static readonly PinpadCodeOffline ST_ERRFALLBACK = new PinpadCodeOffline(AbecsResponseStatus.ST_ERRFALLBACK, "ST_ERRFALLBACK", "N076");  
        public static readonly PinpadCodeOffline ST_INVAMOUNT = new PinpadCodeOffline(AbecsResponseStatus.ST_INVAMOUNT, "ST_INVAMOUNT", "N077");
        public static readonly PinpadCodeOffline ST_ERRMAXAID = new PinpadCodeOffline(AbecsResponseStatus.ST_ERRMAXAID, "ST_ERRMAXAID", "N078");
        public static readonly PinpadCodeOffline ST_CARDBLOCKED = new PinpadCodeOffline(AbecsResponseStatus.ST_CARDBLOCKED, "ST_CARDBLOCKED", "N079");
        public static readonly PinpadCodeOffline ST_CTLSSMULTIPLE = new PinpadCodeOffline(AbecsResponseStatus.ST_CTLSSMULTIPLE, "ST_CTLSSMULTIPLE", "N080");
        public static readonly PinpadCodeOffline ST_CTLSSCOMMERR = new PinpadCodeOffline(AbecsResponseStatus.ST_CTLSSCOMMERR, "ST_CTLSSCOMMERR", "N081");
        public static readonly PinpadCodeOffline ST_CTLSSINVALIDAT = new PinpadCodeOffline(AbecsResponseStatus.ST_CTLSSINVALIDAT, "ST_CTLSSINVALIDAT", "N082");
        public static readonly PinpadCodeOffline ST_CTLSSPROBLEMS = new PinpadCodeOffline(AbecsResponseStatus.ST_CTLSSPROBLEMS, "ST_CTLSSPROBLEMS", "N083");
        public static readonly PinpadCodeOffline ST_CTLSSAPPNAV = new PinpadCodeOffline(AbecsResponseStatus.ST_CTLSSAPPNAV, "ST_CTLSSAPPNAV", "N084");
        public static readonly PinpadCodeOffline ST_CTLSSAPPNAUT = new PinpadCodeOffline(AbecsResponseStatus.ST_CTLSSAPPNAUT, "ST_CTLSSAPPNAUT", "N085");
        public static readonly PinpadCodeOffline ST_CTLSEXTCVM = new PinpadCodeOffline(AbecsResponseStatus.ST_CTLSEXTCVM, "ST_CTLSEXTCVM", "N086");
        public static readonly PinpadCodeOffline ST_CTLSIFCHG = new PinpadCodeOffline(AbecsResponseStatus.ST_CTLSIFCHG, "ST_CTLSIFCHG", "N087");
        public static readonly PinpadCodeOffline ST_MFNFOUND = new PinpadCodeOffline(AbecsResponseStatus.ST_MFNFOUND, "ST_MFNFOUND", "N100");
        public static readonly PinpadCodeOffline ST_MFERRFMT = new PinpadCodeOffline(AbecsResponseStatus.ST_MFERRFMT, "ST_MFERRFMT", "N101");
        public static readonly PinpadCodeOffline ST_MFERR = new PinpadCodeOffline(AbecsResponseStatus.ST_MFERR, "ST_MFERR", "N102");
        /// <summary>
        /// ST_UNDEFINED maps to N999 through this member, the same string returned for any status
        /// that has no member.
        /// </summary>
        public static readonly PinpadCodeOffline Undefined = new PinpadCodeOffline(AbecsResponseStatus.ST_UNDEFINED, "Undefined", "N999");

       

        /// <summary>
        /// Example: ST_TIMEOUT matches the ST_TIMEOUT member and returns N012. A status with no
        /// member leaves match null and returns N999.
        /// </summary>
        public static string FromResponseStatus(AbecsResponseStatus key)
        {
            // A linear search over the registry. If more than one registered instance carries the
            // same status, which one is found depends on the dictionary's enumeration order, and
            // the code does not fix that order.
            var match = GetAll().FirstOrDefault(x => x.AbecsStatus == key);
            // FromValue looks up the matched instance in the same registry, so it returns
            // match.Value and cannot miss the key.
            var messageDisplay = match != null ? FromValue(match) : null;

            // A null here, from no match or from a member built with a null value, becomes N999.
            return messageDisplay ?? Undefined.Value;
        }
    }
}
