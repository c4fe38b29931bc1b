namespace BilleteraMovil.Enumerators
{
    /// <summary>
    /// Enum of OptionPages and IdBD
    /// </summary>
    public enum EnrolledType
    {
        /// <summary>
        /// No hay información de que el usuario esté enrolado
        /// </summary>
        NoEnrolado = 0,
        /// <summary>
        /// Información de que el usuario estaba enrolado peron fue desenrolado
        /// </summary>
        Desenrolado = 1,
        /// <summary>
        /// El usuario tiene perfil y autenticación por DataCredito
        /// </summary>
        DataCredito = 2,
        /// <summary>
        /// El usuario tiene perfil y autenticación presencial en CC.
        /// </summary>
        Presencial = 3,
        /// <summary>
        /// El usuario tiene perfil y autenticación porMail.
        /// </summary>
        Promail = 4
    }
}
