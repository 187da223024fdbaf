/*
 * Returns the first day of the month before a yyyy/MM/dd date, as text in the same form. Month 01
 * steps back to month 12 of the previous year; for example, year 1400 month 01 gives 1399/12/01.
 */
namespace talviLor
{
    public class DateUtils
    {
        public DateUtils()
        {
        }
        public static string PreviousMonth(string s)
        {
            int Year = int.Parse(s.Substring(0, 4));
            int Month = int.Parse(s.Substring(5, 2));
            int day = int.Parse(s.Substring(8, 2));
            Month--;
            if (Month <= 0)
            {
                Year--;
                Month = 12;
            }
            day = 1;
            return Year.ToString() + "/" + Month.ToString().PadLeft(2, '0') + "/" + day.ToString().PadLeft(2, '0');
        }
    }
}
