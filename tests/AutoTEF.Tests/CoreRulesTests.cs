/*
 * Tests Core rules through their public entry points: the checks in the Pix payment entry, how
 * pinpad read statuses turn into card payment codes, and whether the offline pinpad code table
 * still gives the right code when its first use comes from the derived type.
 */
using System;
using System.Runtime.Loader;
using Pinpad.Sdk.Commands;
using Pinpad.Sdk.Model;
using Talvobex.Core.Domain.Payment;
using Talvobex.Core.Exceptions.Domain;
using Talvobex.Core.Helpers.SmartEnums;
using Xunit;

namespace AutoTEF.Tests
{
    public class CoreRulesTests
    {
        [Fact]
        public void Pix_payment_entry_needs_a_positive_amount_and_a_key_of_at_least_eleven_characters()
        {
            Assert.Throws<AmountNotEqualOrLessThanZeroException>(() => PaymentEntryPix.Create(0m, "key@merchant.example", "acc"));
            Assert.Equal("PixKeyCannotBeNullOrEmptyException", Assert.ThrowsAny<Exception>(() => PaymentEntryPix.Create(1m, "", "acc")).GetType().Name);
            // These two cases fix the key length limit at eleven: a ten-character key is refused,
            // and the eleven-character key on the next line is accepted with its amount kept.
            Assert.Equal("PixKeyCannotBeLessThanElevenChacarters", Assert.ThrowsAny<Exception>(() => PaymentEntryPix.Create(1m, "1234567890", "acc")).GetType().Name);
            Assert.Equal(1m, PaymentEntryPix.Create(1m, "12345678901", "acc").Amount);
        }

        [Fact]
        public void Pinpad_read_statuses_map_to_card_payment_codes_and_unknown_ones_to_G999()
        {
            // Timeout is 12 in ResponseStatus, so the enum member and the raw number must give the
            // same code; 13 is the shared value of UserCancelled and Cancelled.
            Assert.Equal("N012", CardPaymentCode.FromCode((int)ResponseStatus.Timeout).Name);
            Assert.Equal("N012", CardPaymentCode.FromCode(12).Name);
            Assert.Equal("N013", CardPaymentCode.FromCode(13).Name);
            // InvalidCard is 10, and the test expects it to fall to the catch-all G999.
            Assert.Equal("G999", CardPaymentCode.FromCode((int)ResponseStatus.InvalidCard).Name);
        }

        [Fact]
        public void Pinpad_offline_codes_load_whichever_member_is_read_first()
        {
            // A fresh copy of the Core library, whose first use is a member of the derived type.
            var context = new AssemblyLoadContext("fresh", isCollectible: true);
            // Loading the assembly again from its file into a new collectible context gives a
            // separate copy of the type whose static state has not run yet, so this test is not
            // affected by what earlier tests already touched.
            var type = context.LoadFromAssemblyPath(typeof(PinpadCodeOffline).Assembly.Location).GetType(typeof(PinpadCodeOffline).FullName);
            type.GetField(nameof(PinpadCodeOffline.ST_TIMEOUT)).GetValue(null);
            // The method is called by reflection because the type belongs to the other load
            // context, which makes it a different type from PinpadCodeOffline as compiled here;
            // ST_CANCEL must still give N013.
            Assert.Equal("N013", type.GetMethod(nameof(PinpadCodeOffline.FromResponseStatus)).Invoke(null, new object[] { AbecsResponseStatus.ST_CANCEL }));
            // Unloading lets the collectible context and its copy of the library be released once
            // nothing refers to them.
            context.Unload();
        }
    }
}
