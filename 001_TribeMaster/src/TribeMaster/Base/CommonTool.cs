/*
 * Formats a count for display using the 万 and 亿 units, truncating to one decimal place.
 */
namespace TribeMaster.Base
{
    public class CommonTool
    {
        public static string ValueToCStr(long value)
        {
            if(value < 10000L)
            {
                return value.ToString();
            }
            else if(value < 100000000L)
            {
                // Example: 123456 gives 12 and 3, so the result is "12.3万"; 250000000 gives "2.5亿"
                // in the branch below.
                int v1 = (int)(value / 10000L);
                int v2 = (int)(value % 10000L / 1000L);
                return (v1 + "." + v2 + "万");
            }
            else
            {
                int v1 = (int)(value / 100000000L);
                int v2 = (int)(value % 100000000L / 10000000L);
                return (v1 + "." + v2 + "亿");
            }
        }
    }
}
