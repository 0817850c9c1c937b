/*
 * Checks an authorization entry before use and throws on the first rule it breaks. ToExpression
 * wraps this instance's Validate in a lambda, which the base IsSatisfiedBy compiles and runs. The
 * rules cover the required keys, the system name, the card and its reading mode, encryption, the
 * transaction type, a positive amount, the KSN length and how the splits add up.
 */
using Poi.Sdk.Authorization.Entry;
using Poi.Sdk.Authorization.TypeCode;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Poi.Sdk.Specification
{
    public sealed class AuthorizationSpecification : Specification<AuthorizationEntry>
    {
        /// <summary>
        /// Finds Validate on the generic base by reflection and binds it to this instance. Validate
        /// is virtual, so the call reaches the override below.
        /// </summary>
        protected override Expression<Action<AuthorizationEntry>> ToExpression()
        {
            var authorizationEntry = Expression.Parameter(typeof(AuthorizationEntry), "authorisationEntry");

            var call = Expression.Call(Expression.Constant(this, typeof(AuthorizationSpecification)),
                typeof(Specification<AuthorizationEntry>).GetMethod("Validate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null,
                new Type[] { typeof(AuthorizationEntry) }, null), authorizationEntry);

            var lambda = Expression.Lambda<Action<AuthorizationEntry>>(call, authorizationEntry);

            return lambda;
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, so the Card null check must stay
        /// ahead of the Card.Type check.
        /// </summary>
        protected override void Validate(AuthorizationEntry entry)
        {

            if (entry == null)
            {
                throw new ArgumentNullException("authorizationEntry");
            }

            if (string.IsNullOrEmpty(entry.SaleAffiliationKey))
            {
                throw new ArgumentException("Invalid arguments received. Check your Sale Affiliation Key (SAK).");
            }

            if (string.IsNullOrEmpty(entry.InitiatorTransactionKey))
            {
                throw new ArgumentException("Invalid arguments received. Check your Initiator Transaction Key (ITK).");
            }

            if (string.IsNullOrEmpty(entry.SystemName))
            {
                throw new ArgumentException("Invalid arguments received. Check the SystemName.");
            }

            if (entry.Card == null)
            {
                throw new ArgumentNullException("Invalid arguments received. Check the Card.");
            }

            if (entry.Card.Type == Poi.Sdk.Authorization.Tag.CardReadingMode.Undefined)
            {
                throw new ArgumentException("Invalid arguments received. Card.Type can't be undefined.");
            }

            if (entry.CardEncryption == null)
            {
                throw new ArgumentException("Invalid arguments received. Check CardEncryption.");
            }


            if (entry.TransactionType == AccountType.Undefined)
            {
                throw new ArgumentException("Invalid arguments received. TransactionType can't be undefined.");
            }

            if (entry.Amount <= 0)
            {
                throw new ArgumentException("Invalid arguments received. Amount must be greater than 0.");
            }

            // A KSN is optional, but when present it must be exactly 20 characters.
            if (entry.Ksn != null && entry.Ksn.Length != 20)
            {
                throw new ArgumentException("Invalid arguments received. KSN length is different from it's original lenght (20 characters).");
            }

            // A null or empty split list skips this block; otherwise every recipient must share
            // one split type.
            if (entry.Splits != null && entry.Splits.Count > 0)
            {
                var recipients = entry.Splits.ToList();
                var sum = recipients.Sum(x => x.Amount);
                if (recipients.All(x => x.SplitType == Common.Tag.SplitType.Percentage))
                {
                    // Percentage splits must total exactly 100, for example 60 and 40.
                    if (sum != 100)
                        throw new ArgumentException("Invalid arguments received. Percentage is different from 100%");
                }
                else if (recipients.All(x => x.SplitType == Common.Tag.SplitType.Flat))
                {
                    // Flat amounts are in hundredths of the total: splits of 600 and 450 sum to
                    // 1050, and 1050 / 100 = 10.50, which matches an Amount of 10.50.
                    if ((decimal)sum / 100 != entry.Amount)
                        throw new ArgumentException("Invalid arguments received. The sum amount of the apportionment is different from the total amount");
                }
                else
                {
                    throw new ArgumentException("Invalid arguments received. SplitType is different on recipients");
                }
            }

        }
    }
}
