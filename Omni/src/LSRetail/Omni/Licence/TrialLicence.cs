using System;
using Android.Content;

namespace LSRetail.Omni.Licence
{
    /// <summary>
    /// The free trial used when the device has no server licence: it runs for TrialDays days from the
    /// first day the app asked about it, a date kept in the app's own licence preferences.
    /// </summary>
    public static class TrialLicence
    {
        public const int TrialDays = 30;
        private const string PreferencesName = "licence";
        private const string FirstUseKey = "TrialFirstUse";

        public static bool IsValidTrialLicense() => TrialPeriodDaysLeft() > 0;

        public static int TrialPeriodDaysLeft()
        {
            int daysUsed = (DateTime.Today - FirstUseDate().Date).Days;
            return Math.Max(0, TrialDays - daysUsed);
        }

        private static DateTime FirstUseDate()
        {
            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences(PreferencesName, FileCreationMode.Private);
            long ticks = prefs.GetLong(FirstUseKey, 0L);
            if (ticks == 0L)
            {
                ticks = DateTime.Today.Ticks;
                prefs.Edit().PutLong(FirstUseKey, ticks).Commit();
            }
            return new DateTime(ticks);
        }
    }
}
