/*
 * Builds typed models from flat name/value properties grouped by owner id. Node properties are
 * flattened into Property records tagged with their owner's id and grouped in first-seen order.
 * Each group fills a new model instance by matching property names through reflection. Enums are
 * parsed ignoring case, ImageSource values are decoded from hex, and other values go through
 * Convert.ChangeType.
 */
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Task
{
    public static class TaskGeneralData
    {
        public static string GetEmailWithAsterisks(string email)
        {
            var parte = email.Split('@');
            return $"{parte[0][0]}".PadRight(parte[0].Length - 1, '*') + "@" + parte[1];
        }

        /// <summary>
        /// ListControlId tracks ids already handled, so each id yields one model in order of first
        /// appearance. Ids 5, 7, 5 give two models, the first filled from both id-5 entries.
        /// </summary>
        public static List<T> GetPropertiesToModelList<T>(List<Property> propertiesByControl)
        {
            var ListBanners = new List<T>();
            var ListControlId = new List<string>();

            foreach (var selectPropertyByControl in propertiesByControl)
            {
                if (ListControlId.FirstOrDefault(s => s == selectPropertyByControl.ObjectId) == null)
                {
                    ListControlId.Add(selectPropertyByControl.ObjectId);
                    var ListControls = propertiesByControl.Where(s => s.ObjectId == selectPropertyByControl.ObjectId).ToList();
                    // T needs a public parameterless constructor.
                    var banner = (T)Activator.CreateInstance(typeof(T));
                    foreach (var bannerRemoteData in ListControls)
                    {
                        SetPropertyBanner(bannerRemoteData, banner);
                    }

                    if (banner is Banner)
                        (banner as Banner).OwnerObjectId = int.TryParse(selectPropertyByControl.ObjectId, out var intControlId) ? intControlId : 0;

                    ListBanners.Add(banner);
                }
            }

            return ListBanners;
        }

        /// <summary>
        /// All groups write into one instance, so a name that appears under two ids keeps the value
        /// from the later group.
        /// </summary>
        public static T GetPropertiesToModel<T>(List<Property> propertiesByControl)
        {

            var banner = (T)Activator.CreateInstance(typeof(T));

            var ListControlId = new List<string>();

            foreach (var selectPropertyByControl in propertiesByControl)
            {
                if (ListControlId.FirstOrDefault(s => s == selectPropertyByControl.ObjectId) == null)
                {
                    ListControlId.Add(selectPropertyByControl.ObjectId);
                    var ListControls = propertiesByControl.Where(s => s.ObjectId == selectPropertyByControl.ObjectId).ToList();

                    foreach (var bannerRemoteData in ListControls)
                    {
                        SetPropertyBanner(bannerRemoteData, banner);
                    }
                }
            }

            return banner;
        }

        private static void SetPropertyBanner<T>(Property selectPropertyByControl, T model)
        {
            // Each public property with a matching name is set, and unmatched names are ignored. A
            // failed parse or conversion throws to the caller.
            var properties = model.GetType().GetProperties();
            foreach (PropertyInfo prop in properties)
            {
                if (prop.Name == selectPropertyByControl.Name)
                {
                    // Example: "active" parses to a member named Active, "0AFF" becomes an image
                    // of bytes 10 and 255, and "12" becomes 12 for an int. Convert.ChangeType uses
                    // the current culture.
                    if (prop.PropertyType.IsEnum)
                        prop.SetValue(model, Enum.Parse(prop.PropertyType, selectPropertyByControl.Value, true));
                    else if (prop.PropertyType == typeof(ImageSource))
                        prop.SetValue(model, ConvertByteArrayToImageSource(StringToByteArray(selectPropertyByControl.Value)));
                    else
                        prop.SetValue(model, Convert.ChangeType(selectPropertyByControl.Value, prop.PropertyType));
                }
            }
        }

        /// <summary>
        /// Null or empty bytes give null.
        /// </summary>
        public static ImageSource ConvertByteArrayToImageSource(byte[] ImageByteArray)
        {
            if (ImageByteArray != null && ImageByteArray.Count() > 0)
                return ImageSource.FromStream(() =>
                {
                    return new MemoryStream(ImageByteArray);
                });
            return null;
        }

        public static byte[] StringToByteArray(string hex)
        {
            // Parses two hex digits at each even index: "0AFF" gives {10, 255}. An odd length
            // makes the last Substring throw.
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        public static IList<Model> CreateModelWithObjectsControlsProperties<Model>(List<Node> ownersObjectsControlsProperties) where Model : class
        {
            // An empty list, or nodes that yield no properties, return null rather than an empty
            // list.
            if (ownersObjectsControlsProperties.Any())
            {
                var ListProperty = new List<Property>();

                foreach (var b in ownersObjectsControlsProperties)
                {
                    // Errors from one node, such as null Properties or a null OwnerObject, are
                    // swallowed so the other nodes still load.
                    try
                    {
                        if (b.Properties.Any())
                        {
                            ListProperty.AddRange(b.Properties.Select(p => new Property
                            {
                                Name = p.Name,
                                Value = p.Value,
                                ObjectId = p.OwnerObject.ToString()
                            }).ToList());
                        }
                    }
                    catch (Exception) { }
                }

                if (ListProperty.Any())
                    return GetPropertiesToModelList<Model>(ListProperty);
            }
            return null;
        }
    }
}
