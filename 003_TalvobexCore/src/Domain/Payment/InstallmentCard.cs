/*
 * Pairs an installment type with a payment count. Instances are made only through Create, which
 * stores both values as given, with no range check, so 0 or negative counts are kept.
 */
namespace Talvobex.Core.Domain.Payment
{
    using Talvobex.Core.Domain.Payment.Type;

    public class InstallmentCard
    {
        /// <summary>
        /// The default of 1 applies only through the private parameterless constructor; Create
        /// always overwrites it.
        /// </summary>
        public int TotalNumberOfPayments { get; } = 1;

        private InstallmentCard() { }

        private InstallmentCard(InstallmentCardType installmentCardType, int totalNumberOfPayments)
        {
            this.InstallmentType = installmentCardType;
            this.TotalNumberOfPayments = totalNumberOfPayments;
        }

        public InstallmentCardType InstallmentType { get; }

        public static InstallmentCard Create(InstallmentCardType installmentCardType, int totalNumberOfPayments)
            => new InstallmentCard(installmentCardType, totalNumberOfPayments);

    }
}
