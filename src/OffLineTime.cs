using UnityEngine;

/// <summary>
/// A plain date-time record with no validation of its fields.
/// </summary>
public class OffLineTime
{
    public int Year; //年
    public int Mouth; //月
    public int Day; //日
    public int Hour; //时
    public int Minute; //分
    public int Second; //秒
}
