namespace BilleteraMovil.Enumerators
{
    /// <summary>
    /// Tipos de PIN
    /// </summary>
    public enum TypePin
    {
        /// <summary>
        /// Tells apart the new PIN, the current PIN and the confirmation of the new PIN.
        /// </summary>
        Pin,
        CurrentPin,
        PinConfirm
    }
}
