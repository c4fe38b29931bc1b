/*
 * Centralizes page navigation for the app. SetMainPage chooses the root page from the stored
 * ActiveSession flag. Each NavigateOn... method maps a value of its nested enum to one concrete
 * page and pushes it onto the navigation of whatever Application.Current.MainPage is when the call
 * runs. Because MainPage is read fresh on every call, pushes made after SetMainPage's queued swap
 * has run land on the shell, while pushes made before it go to the old root. Most destinations are
 * regular pushes, but some are modal; modal pages are dismissed through CloseModalAsync, which
 * pops the modal stack, while PopPageAsync pops the regular stack.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BilleteraMovil.Helpers
{
	using BilleteraMovil.Views._1_Login;
	using BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product;
	using BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct.ManageCard;
	using BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices;
	using BilleteraMovil.Views._2_HomeNavigation.PageOptions.Recharge;
	using BilleteraMovil.Views._2_HomeNavigation.PageOptions.Recharge.PhoneRecharge;
	using BilleteraMovil.Views._2_HomeNavigation.PageOptions.Token;
	using BilleteraMovil.Views._2_HomeNavigation.PageOptions.Transfers;
	using BilleteraMovil.Models.BindingObject;
	using BilleteraMovil.Models.Core;

	/// <summary>
	/// Sealed holder of static navigation methods and their nested enums; callers name a
	/// destination as, for example, AppNavigationPage.PageNavigateOnItemHome.Transfers.
	/// </summary>
	public sealed class AppNavigationPage
	{
		/// <summary>
		/// The ActiveSession preference defaults to false when it has never been written, so a
		/// fresh install takes the end-of-session path.
		/// </summary>
		public static void SetMainPage()
		{
			var activeSession = Xamarin.Essentials.Preferences.Get("ActiveSession", false);

			if (!activeSession)
			{
				// Both branches only queue work with BeginInvokeOnMainThread, so this can be
				// called from a background thread, and it returns before the root page actually
				// changes; the return keeps the shell from also being queued.
				Device.BeginInvokeOnMainThread(App.EndSesionManualApp);
				return;
			}

			Device.BeginInvokeOnMainThread(() =>
			{
				// Replacing MainPage replaces the whole root, so later navigation calls work on
				// the new shell rather than on the previous root's stacks.
				Application.Current.MainPage = new Views.Home.PageShell();
			});
		}

		/// <summary>
		/// Pops the topmost modal page, such as a login-flow page or one of the summary pages
		/// opened modally below.
		/// </summary>
		public static async Task CloseModalAsync(bool animated = true)
		{
			await Application.Current.MainPage.Navigation.PopModalAsync();
		}

		/// <summary>
		/// Destinations reachable from the login screen; all three open modally over the current
		/// root.
		/// </summary>
		public enum PageNavigateOnLogin
		{
			PageRegisterUser,
			PageRememberPassword,
			PageTermsAndConditions
		}

		/// <summary>
		/// Each case awaits its push, so the returned task finishes once the push completes; a
		/// value outside the enum matches no case and completes without navigating.
		/// </summary>
		public static async Task NavigateOnLogin(PageNavigateOnLogin pageNavigate)
		{
			switch (pageNavigate)
			{
				case PageNavigateOnLogin.PageRegisterUser:
					await Application.Current.MainPage.Navigation.PushModalAsync(new PageRegisterUser());
					break;
				case PageNavigateOnLogin.PageRememberPassword:
					await Application.Current.MainPage.Navigation.PushModalAsync(new PageRememberPassword());
					break;
				case PageNavigateOnLogin.PageTermsAndConditions:
					await Application.Current.MainPage.Navigation.PushModalAsync(new PageTermsAndConditions());
					break;
			}
		}

		/// <summary>
		/// Home menu destinations; every one is pushed on the regular stack with animation, so
		/// PopPageAsync returns to the page underneath.
		/// </summary>
		public enum PageNavigateOnItemHome
		{
			GenerateToken,
			Transfers,
			Recharge,
			PublicServices,
			DebitAccount,
			CreditAccount,
			AgreementFinder
		}

		/// <summary>
		/// DebitAccount and CreditAccount open page types from separate product namespaces, written
		/// fully qualified; the unqualified PageAgreementFinder here resolves through the using
		/// directives, whereas the public services flow names its PageAgreementFinder by full
		/// namespace.
		/// </summary>
		public static async Task NavigateOnItemHome(PageNavigateOnItemHome pageNavigate)
		{
			switch (pageNavigate)
			{
				case PageNavigateOnItemHome.GenerateToken:
					await Application.Current.MainPage.Navigation.PushAsync(new PageTokenInformation(), true);
					break;

				case PageNavigateOnItemHome.Transfers:
					await Application.Current.MainPage.Navigation.PushAsync(new PageMainTransfers(), true);
					break;

				case PageNavigateOnItemHome.Recharge:
					await Application.Current.MainPage.Navigation.PushAsync(new PageMainRecharge(), true);
					break;

				case PageNavigateOnItemHome.PublicServices:
					await Application.Current.MainPage.Navigation.PushAsync(new PageMainPublicServices(), true);
					break;

				case PageNavigateOnItemHome.DebitAccount:
					await Application.Current.MainPage.Navigation.PushAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct.PageAccountsByProductShowCard(), true);
					break;

				case PageNavigateOnItemHome.CreditAccount:
					await Application.Current.MainPage.Navigation.PushAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.CreditAccountsByProduct.PageAccountsByProduct(), true);
					break;

				case PageNavigateOnItemHome.AgreementFinder:
					await Application.Current.MainPage.Navigation.PushAsync(new PageAgreementFinder(), true);
					break;
			}
		}
		public enum PageNavigateOnAccountsOfProduct
		{
			AccountMovements,
			ManageCard
		}

		/// <summary>
		/// responseCode reaches only ManageCardMenu; AccountMovements ignores it, and when a caller
		/// omits it the empty-string default is passed to the menu unchanged.
		/// </summary>
		public static async Task NavigateOnFlowAccountsOfProduct(PageNavigateOnAccountsOfProduct pageNavigate, string responseCode = "")
		{
			switch (pageNavigate)
			{
				case PageNavigateOnAccountsOfProduct.AccountMovements:
					await Application.Current.MainPage.Navigation.PushAsync(new PageAccountMovements(), true);
					break;
				case PageNavigateOnAccountsOfProduct.ManageCard:
					await Application.Current.MainPage.Navigation.PushAsync(new ManageCardMenu(responseCode), true);
					break;
			}
		}

		public enum PageNavigateOnTransfers
		{
			AccountRegistration,
			RegisteredAccounts,
			TransferBetweeEnrolledAccounts,
			SeeRegisteredAccount,
			ValidationOTP,
			SummaryTransferBetweenRegisteredAccounts
		}

		/// <summary>
		/// The two optional models are read only by the modal cases: accountRegistration by
		/// SeeRegisteredAccount and transferBetweenAccounts by
		/// SummaryTransferBetweenRegisteredAccounts. A null default is passed to the page
		/// constructor unchecked.
		/// </summary>
		public static async Task NavigateOnFlowTransfers(PageNavigateOnTransfers pageNavigate, AccountRegistration accountRegistration = null, TransferBetweenAccounts transferBetweenAccounts = null)
		{
			switch (pageNavigate)
			{
				case PageNavigateOnTransfers.RegisteredAccounts:
					await Application.Current.MainPage.Navigation.PushAsync(new PageRegisteredAccounts(), true);
					break;

				case PageNavigateOnTransfers.AccountRegistration:
					await Application.Current.MainPage.Navigation.PushAsync(new PageAccountRegistration(), true);
					break;

				case PageNavigateOnTransfers.TransferBetweeEnrolledAccounts:
					await Application.Current.MainPage.Navigation.PushAsync(new PageTransferBetweeEnrolledAccounts(), true);
					break;
				case PageNavigateOnTransfers.SeeRegisteredAccount:
					await Application.Current.MainPage.Navigation.PushModalAsync(new PageRegisteredAccount(accountRegistration), true);
					break;

				case PageNavigateOnTransfers.SummaryTransferBetweenRegisteredAccounts:
					await Application.Current.MainPage.Navigation.PushModalAsync(new PageSummaryTransferBetweenRegisteredAccounts(transferBetweenAccounts), true);
					break;
				case PageNavigateOnTransfers.ValidationOTP:
					// A fresh PageTecladoValidacionOTP is pushed with no arguments, exactly as in
					// the recharge and public services flows, so nothing passed here tells the
					// page which flow opened it.
					await Application.Current.MainPage.Navigation.PushAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.ValidaciónOTP.PageTecladoValidacionOTP(), true);
					break;
			}
		}

		public enum PageNavigateOnRecharge
		{
			PhoneRecharge,
			ValidationOTP,
			SummaryPhoneRecharge
		}

		/// <summary>
		/// recharge is read only by SummaryPhoneRecharge, which opens modally; the other two steps
		/// are regular pushes and ignore it.
		/// </summary>
		public static async Task NavigateOnFlowRechanges(PageNavigateOnRecharge pageNavigate, BilleteraMovil.Models.Core.PhoneRecharge recharge = null)
		{
			switch (pageNavigate)
			{
				case PageNavigateOnRecharge.PhoneRecharge:
					await Application.Current.MainPage.Navigation.PushAsync(new PagePhoneRecharge(), true);
					break;
				case PageNavigateOnRecharge.ValidationOTP:
					await Application.Current.MainPage.Navigation.PushAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.ValidaciónOTP.PageTecladoValidacionOTP(), true);
					break;
				case PageNavigateOnRecharge.SummaryPhoneRecharge:
					await Application.Current.MainPage.Navigation.PushModalAsync(new PageSummaryPhoneRecharge(recharge), true);
					break;
			}
		}

		public enum PageNavigateOnManageCard
		{
			ActivateCard,
			PinChange,
			PinReassignment,
			ActivateCardSummary,
			PinChangeSummary,
			PinReassignmentSummary
		}

		/// <summary>
		/// Entry steps open on the regular stack and their Summary counterparts open modally, so
		/// dismissing a summary with CloseModalAsync shows whichever regular page is on top, such
		/// as the entry step. None of these pages receives arguments.
		/// </summary>
		public static async Task NavigateOnFlowManageCard(PageNavigateOnManageCard pageNavigate)
		{
			switch (pageNavigate)
			{
				case PageNavigateOnManageCard.ActivateCard:
					await Application.Current.MainPage.Navigation.PushAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct.ManageCard.ActivateCard(), true);
					break;
				case PageNavigateOnManageCard.PinChange:
					await Application.Current.MainPage.Navigation.PushAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct.ManageCard.PinChange(), true);
					break;
				case PageNavigateOnManageCard.PinReassignment:
					await Application.Current.MainPage.Navigation.PushAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct.ManageCard.PinReassignment(), true);
					break;
				case PageNavigateOnManageCard.ActivateCardSummary:
					await Application.Current.MainPage.Navigation.PushModalAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct.ManageCard.ActivateCardSummary(), true);
					break;
				case PageNavigateOnManageCard.PinChangeSummary:
					await Application.Current.MainPage.Navigation.PushModalAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct.ManageCard.PinChangeSummary(), true);
					break;
				case PageNavigateOnManageCard.PinReassignmentSummary:
					await Application.Current.MainPage.Navigation.PushModalAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct.ManageCard.PinReassignmentSummary(), true);
					break;
			}
		}

		/// <summary>
		/// Pops the top page of the regular stack and passes animated through; modal pages opened
		/// by the methods here are not on this stack.
		/// </summary>
		public static async Task PopPageAsync(bool animated = true)
		{
			await Application.Current.MainPage.Navigation.PopAsync(animated);
		}

		/// <summary>
		/// Invoice is read by SummaryInvoiceCanceled, SummaryInvoice and InvoiceDetail. Only
		/// SummaryInvoiceCanceled opens modally; the other two are regular pushes and are closed
		/// with PopPageAsync.
		/// </summary>
		public static async Task NavigateOnFlowPublicServices(PageNavigateOnPublicServices pageNavigate, Invoice Invoice = null)
		{
			switch (pageNavigate)
			{
				case PageNavigateOnPublicServices.ServicesRegistration:
					await Application.Current.MainPage.Navigation.PushAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices.PageServicesRegistration(), true);
					break;

				case PageNavigateOnPublicServices.RegisteredServices:
					await Application.Current.MainPage.Navigation.PushAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices.PageRegisteredServices(), true);
					break;

				case PageNavigateOnPublicServices.PayServices:
					await Application.Current.MainPage.Navigation.PushAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices.PagePayServices(), true);
					break;
				case PageNavigateOnPublicServices.ValidationOTP:
					await Application.Current.MainPage.Navigation.PushAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.ValidaciónOTP.PageTecladoValidacionOTP(), true);
					break;
				case PageNavigateOnPublicServices.InvoiceConsulted:
					await Application.Current.MainPage.Navigation.PushAsync(new PageInvoiceConsulted(), true);
					break;
				case PageNavigateOnPublicServices.SummaryInvoiceCanceled:
					await Application.Current.MainPage.Navigation.PushModalAsync(new PageSummaryInvoiceCanceled(Invoice), true);
					break;

				case PageNavigateOnPublicServices.SummaryInvoice:
					await Application.Current.MainPage.Navigation.PushAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices.PayServices.PageSummaryInvoice(Invoice), true);
					break;
				case PageNavigateOnPublicServices.InvoiceDetail:
					await Application.Current.MainPage.Navigation.PushAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices.PayServices.PageInvoiceDetail(Invoice), true);
					break;
				case PageNavigateOnPublicServices.AgreementFinder:
					await Application.Current.MainPage.Navigation.PushAsync(new BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices.PageAgreementFinder(), true);
					break;
			}
		}

		/// <summary>
		/// Declared after the method that uses it, which is allowed because member order inside a
		/// C# type does not matter.
		/// </summary>
		public enum PageNavigateOnPublicServices
		{
			ServicesRegistration,
			RegisteredServices,
			PayServices,
			ValidationOTP,
			InvoiceConsulted,
			SummaryInvoiceCanceled,
			SummaryInvoice,
			InvoiceDetail,
			AgreementFinder
		}
	}
}
