/*
 * Persists and restores user and product data as serialized strings: the user account and profile
 * go through Settings, while account lists and movements go through CachedData. Each Save
 * serializes with TaskNewtonsoft and stores the string. Each Get treats a null or empty string as
 * nothing stored and otherwise deserializes it. ClearCacheData resets only the CachedData entries,
 * leaving the account and profile held in Settings as they are.
 */
using System.Collections.Generic;
using Telnotor.AppMovil.CoreWallet.Helpers.Cache;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.General;
using BilleteraMovil.Helpers.Utilities.Cache;
using Xamarin.Forms;
using BilleteraMovil.Models.BindingObject;
using BilleteraMovil.Models.Core.User;
using BilleteraMovil.Models.Core;

namespace BilleteraMovil.Helpers.Utilities
{
	public static class UtilitiesCachedData
	{
		#region User Account Data
		public static void SaveUserAccount(UserAccountData userAccountData)
		{
			Settings.UserAccountData = TaskNewtonsoft.SerializarObjetoAJSON(userAccountData);
		}

		public static UserAccountData GetUserAccount()
		{
			if (!string.IsNullOrEmpty(Settings.UserAccountData))
			{
				return TaskNewtonsoft.DeserializarObjeto<UserAccountData>(Settings.UserAccountData);
			}

			// Returns null when nothing has been saved, so callers need a null check.
			return null;
		}
		#endregion

		#region User Profile Data
		public static void SaveAuthenticatedUserProfile(UserProfile userProfileCIAM)
		{
			Settings.UserProfile = TaskNewtonsoft.SerializarObjetoAJSON(userProfileCIAM);
		}

		public static UserProfile GetAuthenticatedUserProfile()
		{
			if (!string.IsNullOrEmpty(Settings.UserProfile))
			{
				return TaskNewtonsoft.DeserializarObjeto<UserProfile>(Settings.UserProfile);
			}

			return null;
		}
		#endregion

		#region Accounts associated to user product
		public static void SaveAccountsAssociatedToUserProduct(List<AppAccountType> listAccountXProduct)
		{
			// Debit and credit saves share this one timestamp, so it reflects whichever list was
			// saved last; DateTime.Now.ToString() records local time in the current culture's
			// format.
			CachedData.LastUpdateAccountsAssociatedWithProduct = System.DateTime.Now.ToString();
			CachedData.ListAccountByProduct = TaskNewtonsoft.SerializarObjetoAJSON(listAccountXProduct);
			// SavePropertiesAsync is started but not awaited, so the method returns before that
			// save finishes.
			Application.Current.SavePropertiesAsync();
		}

		public static void SaveAccountsAssociatedToUserProductCredit(List<AppAccountType> listAccountXProductCredit)
		{
			CachedData.LastUpdateAccountsAssociatedWithProduct = System.DateTime.Now.ToString();
			CachedData.ListAccountByProductCredit = TaskNewtonsoft.SerializarObjetoAJSON(listAccountXProductCredit);
			Application.Current.SavePropertiesAsync();
		}

		/// <summary>
		/// Returns null, not an empty list, when nothing is cached.
		/// </summary>
		public static List<AppAccountType> GetAccountsAssociatedToUserProduct()
		{
			List<AppAccountType> listAccountType = null;

			if (!string.IsNullOrEmpty(CachedData.ListAccountByProduct))
			{
				listAccountType = TaskNewtonsoft.DeserializarObjeto<List<AppAccountType>>(CachedData.ListAccountByProduct);
			}

			return listAccountType;
		}

		public static List<AppAccountType> GetAccountsAssociatedToUserProductCredit()
		{
			List<AppAccountType> listAccountType = null;

			if (!string.IsNullOrEmpty(CachedData.ListAccountByProductCredit))
			{
				listAccountType = TaskNewtonsoft.DeserializarObjeto<List<AppAccountType>>(CachedData.ListAccountByProductCredit);
			}

			return listAccountType;
		}

		#endregion

		public static void SaveMovementAssociatedToAccount(List<AppMovement> listMovementXAccount)
		{
			CachedData.ListMovementByAccount = TaskNewtonsoft.SerializarObjetoAJSON(listMovementXAccount);
			Application.Current.SavePropertiesAsync();
		}

		public static List<AppMovement> GetMovementAssociatedToAccount()
		{
			if (!string.IsNullOrEmpty(CachedData.ListMovementByAccount))
			{
				var listMovements = TaskNewtonsoft.DeserializarObjeto<List<AppMovement>>(CachedData.ListMovementByAccount);

				// An empty cache and a deserialized null or empty list all yield a new empty list,
				// unlike the account getters, which return null, so callers can iterate the result
				// without a null check.
				if (listMovements != null && listMovements.Count > 0)
				{
					return listMovements;
				}
			}

			return new List<AppMovement>();
		}

		/// <summary>
		/// The credit list is set to null and the others to string.Empty; the getters test
		/// IsNullOrEmpty, so both count as nothing cached. Unlike the Save methods, no
		/// SavePropertiesAsync call follows.
		/// </summary>
		public static void ClearCacheData()
		{
			CachedData.ListAccountByProduct = string.Empty;
			CachedData.ListMovementByAccount = string.Empty;
			CachedData.LastUpdateAccountsAssociatedWithProduct = string.Empty;
			CachedData.ListAccountByProductCredit = null;
		}
	}
}
