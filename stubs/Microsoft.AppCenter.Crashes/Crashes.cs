// Stand-in for Microsoft.AppCenter.Crashes: reported errors are written to the log
// (standard error) with their properties.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var details = properties == null ? "" : string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
            Console.Error.WriteLine("[crashes] user " + AppCenter.UserId + ": " + exception.GetType().Name + ": " + exception.Message + " {" + details + "}");
        }
    }
}
