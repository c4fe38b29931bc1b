namespace BilleteraMovil.Enumerators
{
    /// <summary>
    /// Llaves de seguridad dinámicas: de trabajo (WRK) y de trabajo del PIN (KWP).
    /// </summary>
    public enum TypeKeySecurity
    {
        WRK,
        KWP
    }

    /// <summary>
    /// Uso de la llave de seguridad.
    /// </summary>
    public enum TypeSecurityKeyAddress
    {
        PINBlockFormat
    }
}
