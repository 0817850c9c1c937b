using Talvobex.Core.Exceptions.Domain;
using Talvobex.Core.Domain.Payment;
using System.Linq.Expressions;

namespace Talvobex.Core.Specification
{
    /// <summary>
    ///  Classe de especificacao de pix...
    /// </summary>
    internal class PaymentPixSpecification: Specification<PaymentEntryPix>
    {
        /// <summary>
        /// To expression for validation ...
        /// </summary>
        /// <returns></returns>
        protected override Expression<System.Action<PaymentEntryPix>> ToExpression()
        {
            Expression<System.Action<PaymentEntryPix>> expression = entry => Validate(entry);

            return expression;
        }
        
        /// <summary>
        ///  Fazer a validacao...
        /// </summary>
        /// <param name="entry"></param>
        protected override void Validate(PaymentEntryPix entry)
        {
            if(entry == null)
            {
                throw new System.ArgumentNullException("PaymentEntryPix cannot be null");
            }

            if(entry.Amount <= decimal.Zero) 
            {
                throw new AmountNotEqualOrLessThanZeroException();
            }

            if(string.IsNullOrEmpty(entry.PixKey)) 
            {
                throw new PixKeyCannotBeNullOrEmptyException();
            }

            // A key must be at least 11 characters, as a personal document key is.
            if(entry.PixKey.Length < 11)
            {
                throw new PixKeyCannotBeLessThanElevenChacarters();
            }
        }
    }
}
