using System;
using System.Net;
using System.Net.Http;
using Communication.Sdk.Exceptions;

namespace Communication.Sdk.Extensions
{
    public static class ConverterExtensions
    {
        /// <summary>
        /// Convert date time to linux epoch in milliseconds, likes this:
        /// 1481144855988
        /// </summary>
        /// <param name="value"></param>
        /// <returns>String containing the epoch in milliseconds, or null</returns>
        public static string ToLinuxEpoch(this DateTime? value)
        {
            // A null date gives a null string rather than an exception.
            if (value == null)
                return null;

            return value.Value.ToUnixTime().ToString();
        }

        public static long ToLinuxEpochLong(this DateTime? value)
        {
            // A null date maps to 0, which is the same value as the epoch itself.
            if (value == null)
                return 0;

            return value.Value.ToUnixTime();
        }

        /// <summary>
        /// Convert epoch time to DateTime, likes this:
        /// 1481144855988
        /// </summary>
        /// <param name="deserializer">String containing the epoch in milliseconds</param>
        /// <returns></returns>
        public static DateTime? ToDateTime(this string deserializer)
        {
            long deserializerResult;

            // Null, empty or non-numeric text is refused.
            if (string.IsNullOrEmpty(deserializer) || !Int64.TryParse(deserializer, out deserializerResult))
            {
                throw new ArgumentException("value be not null or empty");
            }

            return FromUnixTime(deserializerResult);
        }

        /// <summary>
        /// Convert DateTime to epoch time in milliseconds, likes this:
        /// 1481144855988
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>Epoch in milliseconds</returns>
        public static Int64 ToUnixTime(this DateTime dateTime)
        {
            // An Unspecified or Local Kind is treated as local time and shifted to UTC; for
            // example 2016-12-07 21:07:35.988 UTC gives 1481144855988.
            return new DateTimeOffset(dateTime).ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// Convert epoch time in milliseconds to DateTime, likes this:
        /// 1481144855988
        /// </summary>
        /// <param name="epoch"></param>
        /// <returns>DateTime</returns>
        private static DateTime? FromUnixTime(Int64 epoch)
        {
            // DateTime of the offset has Kind Unspecified while holding the UTC clock value.
            return DateTimeOffset.FromUnixTimeMilliseconds(epoch).DateTime;
        }

        /// <summary>
        /// Always throws: even a success status reaches the default case.
        /// </summary>
        public static void VerifyStatusCode(this HttpResponseMessage response)
        {
            switch (response.StatusCode)
            {
                case HttpStatusCode.RequestTimeout:
                case HttpStatusCode.GatewayTimeout:
                    throw new RequestTimeoutException("Endpoint timeout server");

                case HttpStatusCode.NotFound:
                    throw new NotFoundException("Error not found item");

                case HttpStatusCode.InternalServerError:
                case HttpStatusCode.BadGateway:
                case HttpStatusCode.ServiceUnavailable:
                    throw new InternalServerErrorException("Error server");

                case HttpStatusCode.BadRequest:
                    throw new BadRequestException("Error request body");

                case HttpStatusCode.Unauthorized:
                case HttpStatusCode.Forbidden:
                    throw new ForbiddenOrUnauthorizedException("Forbidden or Unauthorized user");

                default:
                    throw new Exception("Unknown or undocumented error");
            }
        }

    }
}
