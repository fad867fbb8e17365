/// <summary>
/// Holds a single global static flag that starts false.
/// </summary>
public class UpdateParam
{
    public static bool bCheckUpdate = false;    
}
