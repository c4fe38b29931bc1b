namespace Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators
{
    /// <summary>
    /// Tipo de enrolamiento del usuario: 0 Ninguno, 1 BaseInterna, 2 TyC, 3 OTP, 4 Bandido
    /// </summary>
    public enum TypeEnrolledUser
    {
        None = 0,
        InternalDataBase = 1
    }
}
