namespace Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators
{
    /*Claves para tipo de evento a ejecutar cuando se dispare algún clic en algún sitio del Item*/
    /// <summary>
    /// Enum EnumTypeItemBanner.
    /// </summary>
    public enum EnumTypeItemBanner
    {
        /// <summary>Para ser usado solo si requiere un botón dentro del item y fondo.</summary>
        FullBanner,
        /// <summary>Para ser usado solo si requiere fondo, titulo, sub-titulo, imagen y S IN botón dentro del item.</summary>
        BannerWithOutButton,
        /// <summary>Para ser usado solo si requiere la imagen SIN botón dentro del item y fondo.</summary>
        BannerOnlyImage,
        /// <summary>Para ser usado solo si requiere fondo, titulo, sub-titulo y SIN botón dentro del item.</summary>
        BannerOnlyText,
        ButtonImageDescription,
        ImageTop,
        ImageLeft,
        ImageRight,
        NavegationButton,
        NavegationViewBanner
    };
}
