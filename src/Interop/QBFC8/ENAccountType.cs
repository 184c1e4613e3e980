/*
 * Account kinds for the QBFC COM library. The values are implicit, so atAccountsPayable is 0 and
 * atOtherIncome is 15. Their order must stay as declared to match the library.
 */
namespace Interop.QBFC8
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [TypeIdentifier("522c4045-1473-453f-aafb-69396450bb13", "Interop.QBFC8.ENAccountType")]
    public enum ENAccountType
    {
        atAccountsPayable,
        atAccountsReceivable,
        atBank,
        atCostOfGoodsSold,
        atCreditCard,
        atEquity,
        atExpense,
        atFixedAsset,
        atIncome,
        atLongTermLiability,
        atNonPosting,
        atOtherAsset,
        atOtherCurrentAsset,
        atOtherCurrentLiability,
        atOtherExpense,
        atOtherIncome
    }
}
