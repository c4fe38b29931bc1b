/*
 * A home section with its own icon and label, plus styling for its more-options entry.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls
{
	public class Section
    {
        public int Id { get; set; }
        public int Order { get; set; }
        public string Name { get; set; }
        public string ImageSource { get; set; }
        public string TypeImageSource { get; set; }
        public string Label { get; set; }
        public byte[] Icon { get; set; }

		/// <summary>
		/// The more-options entry defaults to the label text "Más Opciones" and an icon size of 30,
		/// with colors as six hex digits and no '#'.
		/// </summary>
		public string LabelMoreOptions { get; set; } = "Más Opciones";
		public string ImageSourceMoreOptions { get; set; } = "ViewGridPlus";
		public string TypeImageSourceMoreOptions { get; set; } = "MaterialDesing";
		public string IconColorMoreOptions { get; set; } = "F16723";
		public int IconSizeMoreOptions { get; set; } = 30;

		public string LabelColor { get; set; } = "c0c0c0";
		/// <summary>
		/// The label size here is the named size "Small", not a number string as in OptionsSection.
		/// The main icon defaults to size 14, and MaxElements to 3.
		/// </summary>
		public string LabelSize { get; set; } = "Small";
		public string IconColor { get; set; } = "F16723";
		public int IconSize { get; set; } = 14;
		public int MaxElements { get; set; } = 3;

		public int ViewId { get; set; }
	}
}
