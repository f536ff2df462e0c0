/*
 * Holds a year, month and day as plain public integers.
 */
using UnityEngine;

// 时间管理
public class TimeData
{
    public int Year;
    public int Mouth;
    public int Day;
}
