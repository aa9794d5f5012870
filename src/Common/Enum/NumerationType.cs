/*
 * CustInvoice is the only member, and NumerationsModel uses it.
 */
namespace Common.Enum
{
    public enum NumerationType
    {
        CustInvoice
    }
}
