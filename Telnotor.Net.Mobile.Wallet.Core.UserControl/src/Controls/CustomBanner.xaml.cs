/*
 * Builds the banner as a dot-indicator SfRotator whose swiping, autoplay, looping, dot colors,
 * delay, position and direction are bound to the banner's own properties.
 */
using Telnotor.Net.Mobile.Wallet.Core.UserControl.Helpers.Converter;
using Syncfusion.SfRotator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Telnotor.Net.Mobile.Wallet.Core.UserControl.Controls {
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Controls\\CustomBanner.xaml")]
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class CustomBanner : global::Xamarin.Forms.ContentView {
		
		/// <summary>
		/// The rotator becomes Content only at the end, after its bindings and item template are
		/// attached.
		/// </summary>
		private void InitializeComponent() {
			TypeBannerToIsVisibleConverter typeBannerToIsVisibleConverter = new TypeBannerToIsVisibleConverter();
			global::Xamarin.Forms.DataTemplate _TwoPageTemplate3 = new global::Xamarin.Forms.DataTemplate();
			global::Syncfusion.SfRotator.XForms.SfRotator _SfRotator1 = new global::Syncfusion.SfRotator.XForms.SfRotator();

			global::Xamarin.Forms.Internals.INameScope nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new global::Xamarin.Forms.Internals.NameScope();
			global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("this", this);
			if (StyleId == null) {
				StyleId = "this";
			}
			nameScope.RegisterName("SfRotator", _SfRotator1);
			if (_SfRotator1.StyleId == null) {
				_SfRotator1.StyleId = "SfRotator";
			}
			this.@this = this;
			SfRotator = _SfRotator1;

			Resources.Add("TypeBannerToIsVisibleConverter", typeBannerToIsVisibleConverter);

			_SfRotator1.SetValue(global::Syncfusion.SfRotator.XForms.SfRotator.SelectedIndexProperty, 0);
			_SfRotator1.SetValue(global::Syncfusion.SfRotator.XForms.SfRotator.DotPlacementProperty, global::Syncfusion.SfRotator.XForms.DotPlacement.OutSide);
			_SfRotator1.SetValue(global::Syncfusion.SfRotator.XForms.SfRotator.NavigationStripModeProperty, global::Syncfusion.SfRotator.XForms.NavigationStripMode.Dots);
			_SfRotator1.SetValue(VisualElement.BackgroundColorProperty, Color.Transparent);

			_SfRotator1.SetBinding(global::Syncfusion.SfRotator.XForms.SfRotator.EnableSwipingProperty, new Binding("EnableTapRotate", source: this));
			_SfRotator1.SetBinding(global::Syncfusion.SfRotator.XForms.SfRotator.EnableAutoPlayProperty, new Binding("EnableAutoRotate", source: this));
			_SfRotator1.SetBinding(global::Syncfusion.SfRotator.XForms.SfRotator.EnableLoopingProperty, new Binding("EnableLoopingRotate", source: this));
			_SfRotator1.SetBinding(global::Syncfusion.SfRotator.XForms.SfRotator.UnselectedDotColorProperty, new Binding("ItemIndicatorColor", source: this));
			_SfRotator1.SetBinding(global::Syncfusion.SfRotator.XForms.SfRotator.NavigationDelayProperty, new Binding("IndicatorRotationDelay", source: this));
			_SfRotator1.SetBinding(global::Syncfusion.SfRotator.XForms.SfRotator.DotsBorderColorProperty, new Binding("ItemIndicatorBorderColor", source: this));
			_SfRotator1.SetBinding(global::Syncfusion.SfRotator.XForms.SfRotator.NavigationStripPositionProperty, new Binding("IndicatorPosition", source: this));
			_SfRotator1.SetBinding(global::Syncfusion.SfRotator.XForms.SfRotator.SelectedDotColorProperty, new Binding("ItemSelectedIndicatorColor", source: this));
			_SfRotator1.SetBinding(global::Syncfusion.SfRotator.XForms.SfRotator.NavigationDirectionProperty, new Binding("ItemsNavigationDirection", source: this));

			CustomBanner.d itemTemplateLoader = new CustomBanner.d();
			itemTemplateLoader.parentValues = new object[] { _TwoPageTemplate3, _SfRotator1, this };
			itemTemplateLoader.root = this;
			((global::Xamarin.Forms.Internals.IDataTemplate)_TwoPageTemplate3).LoadTemplate = new global::System.Func<object>(itemTemplateLoader.LoadDataTemplate);
			_SfRotator1.SetValue(global::Syncfusion.SfRotator.XForms.SfRotator.ItemTemplateProperty, _TwoPageTemplate3);

			SetValue(ContentView.ContentProperty, _SfRotator1);
		}
	}
}
