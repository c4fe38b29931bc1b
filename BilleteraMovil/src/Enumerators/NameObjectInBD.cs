namespace BilleteraMovil.Enumerators
{
    /// <summary>
    /// Name object in BD.
    /// </summary>
    public enum NameObjectInBD
    {
        /// <summary>
        /// The page home.
        /// </summary>
        PageHome,

        /// <summary>
        /// The home sectios.
        /// </summary>
        HomeSectios,

        /// <summary>
        /// The home items banners.
        /// </summary>
        HomeItemsBanners,

        /// <summary>
        /// The home tab menu footer.
        /// </summary>
        HomeTabMenuFooter,

        /// <summary>
        /// The trasnfer home section.
        /// </summary>
        TrasnferHomeSection,

        /// <summary>
        /// The onboarding.
        /// </summary>
        Onboarding,

        /// <summary>
        /// The page onboarding.
        /// </summary>
        PageOnboarding,

        /// <summary>
        /// The banner pop-up section.
        /// </summary>
        BannerPopUpSection
    }
}
