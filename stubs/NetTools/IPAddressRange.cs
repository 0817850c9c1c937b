// Stand-in for the IPAddressRange package, which no registry serves here: a CIDR range
// ("a.b.c.d/n") and whether an address falls inside it.
using System;
using System.Net;

namespace NetTools
{
    public class IPAddressRange
    {
        private readonly byte[] network;
        private readonly int prefixLength;

        private IPAddressRange(byte[] network, int prefixLength)
        {
            this.network = network;
            this.prefixLength = prefixLength;
        }

        /// <summary>
        /// Only "address" and "address/prefix" parse in this stub; the IPAddressRange package also
        /// accepts "begin - end" ranges and dotted masks, which throw here.
        /// </summary>
        public static IPAddressRange Parse(string cidr)
        {
            var parts = cidr.Split('/');
            var address = IPAddress.Parse(parts[0].Trim()).GetAddressBytes();
            var prefixLength = parts.Length > 1 ? int.Parse(parts[1].Trim()) : address.Length * 8;
            if (prefixLength < 0 || prefixLength > address.Length * 8)
                throw new FormatException($"Invalid prefix length in '{cidr}'.");
            return new IPAddressRange(address, prefixLength);
        }

        public bool Contains(IPAddress address)
        {
            var bytes = address.GetAddressBytes();
            if (bytes.Length != network.Length)
                return false;
            for (int bit = 0; bit < prefixLength; bit++)
            {
                int mask = 0x80 >> (bit % 8);
                if ((bytes[bit / 8] & mask) != (network[bit / 8] & mask))
                    return false;
            }
            return true;
        }
    }
}
