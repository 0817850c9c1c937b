using System;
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
        public void Pix_payment_entry_needs_a_positive_amount_and_a_key_of_more_than_eleven_characters()
        {
            Assert.Throws<AmountNotEqualOrLessThanZeroException>(() => PaymentEntryPix.Create(0m, "key@merchant.example", "acc"));
            Assert.Equal("PixKeyCannotBeNullOrEmptyException", Assert.ThrowsAny<Exception>(() => PaymentEntryPix.Create(1m, "", "acc")).GetType().Name);
            Assert.Equal("PixKeyCannotBeLessThanElevenChacarters", Assert.ThrowsAny<Exception>(() => PaymentEntryPix.Create(1m, "12345678901", "acc")).GetType().Name);
            Assert.Equal(1m, PaymentEntryPix.Create(1m, "123456789012", "acc").Amount);
        }

        [Fact]
        public void Pinpad_read_statuses_map_to_card_payment_codes_and_unknown_ones_to_G999()
        {
            Assert.Equal("N012", CardPaymentCode.FromCode((int)ResponseStatus.Timeout).Name);
            Assert.Equal("G999", CardPaymentCode.FromCode((int)ResponseStatus.InvalidCard).Name);
        }
    }
}
