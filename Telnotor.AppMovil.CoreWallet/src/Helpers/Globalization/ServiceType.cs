/*
 * Lists the kinds of service request; members are numbered implicitly from 0 in declaration order,
 * so inserting or reordering one shifts the numbers of those after it wherever values are stored
 * or compared as integers.
 */
namespace Telnotor.AppMovil.CoreWallet.Helpers.Globalization
{
    /// <summary>
    /// Kind of service request; RequestParameters gives each its authentication.
    /// </summary>
    public enum ServiceType
    {
        Auth,
        AuthIssuer,
        UserProfile,
        Terms,
        DefaultObject,
        PurchaseWithToken,
        Purchase,
        Withdrawal,
        TransactionsDaily,
        Refund,
        GenerateToken,
        PostProfile,
        GetProfile,
        GetAutheticationUser,
        AddAccount,
        CoreWallet,
        GenerarToken,
        ValidateResponseService,
        PostRegisterTermsAndConditions,
        AutenticarUsuario,
        UsuarioVerifyV2,
        BlockCard
    }
}
