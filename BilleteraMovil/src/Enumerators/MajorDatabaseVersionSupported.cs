namespace BilleteraMovil.Enumerators
{
    /// <summary>
    /// Versión menor utilizable de las bases de datos
    /// </summary>
    public enum MajorDatabaseVersionSupported
    {
        /// <summary>
        /// All three store members share the value 3, so these names are aliases for the same enum
        /// value.
        /// </summary>
        GooglePlay = 3,

        AppleStore = 3,

        AppGallery = 3,
    }
}
