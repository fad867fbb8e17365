/// <summary>
/// Static numeric command codes for time, data and performance reports.
/// </summary>
public class ReportParam
{
    public static int cmdUseTime = 2251;
    public static int cmdUseData = 2252;
    public static int cmdPerformance = 2253;
}
