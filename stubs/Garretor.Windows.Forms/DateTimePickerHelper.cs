// Stand-in for the maker's WinForms helper library: keeps date pickers on the Gregorian calendar.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace Garretor.Windows.Forms
{
    public static class DateTimePickerHelper
    {
        private const string FallbackFormat = "yyyy-MM-dd HH:mm:ss";

        public static DateTime GetGregorianValue(DateTimePicker picker)
        {
            // DateTime values are always Gregorian; only the display may use another calendar.
            if (picker.InvokeRequired)
            {
                return (DateTime)picker.Invoke(new Func<DateTime>(() => picker.Value));
            }
            return picker.Value;
        }

        public static void ForceToGregorianCalendarWithCulture(CultureInfo culture, params DateTimePicker[] pickers)
        {
            string format = GetGregorianFormat(culture);
            foreach (DateTimePicker picker in pickers)
            {
                if (picker == null)
                {
                    continue;
                }
                Action apply = () =>
                {
                    picker.Format = DateTimePickerFormat.Custom;
                    picker.CustomFormat = format;
                };
                if (picker.InvokeRequired)
                {
                    picker.Invoke(apply);
                }
                else
                {
                    apply();
                }
            }
        }

        private static string GetGregorianFormat(CultureInfo culture)
        {
            try
            {
                CultureInfo clone = (CultureInfo)(culture ?? CultureInfo.CurrentCulture).Clone();
                if (!(clone.DateTimeFormat.Calendar is GregorianCalendar))
                {
                    clone.DateTimeFormat.Calendar = new GregorianCalendar();
                }
                DateTimeFormatInfo info = clone.DateTimeFormat;
                if (string.IsNullOrEmpty(info.ShortDatePattern) || string.IsNullOrEmpty(info.LongTimePattern))
                {
                    return FallbackFormat;
                }
                return info.ShortDatePattern + " " + info.LongTimePattern;
            }
            catch (Exception)
            {
                // The culture has no Gregorian calendar among its optional calendars.
                return FallbackFormat;
            }
        }
    }
}
