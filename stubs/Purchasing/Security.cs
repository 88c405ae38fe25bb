// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security): the game imports the
// namespace but validates nothing. The stand-in cannot validate a receipt for real, so the only type
// is the refusal a validator would throw.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
    }
}
