using UnityEngine;

/// <summary>
/// x代表横坐标  y代表纵坐标
/// </summary>
public class Vector2Xy
{
    /// <summary>
    /// Vector2Xy is a reference type, so assignment shares the instance, as GressItem.indexPos
    /// does.
    /// </summary>
    public int x;
    public int y;

    public Vector2Xy()
    {

    }
    public Vector2Xy(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

}


public class SceneSymbol
{
    /// <summary>
    /// 障碍物
    /// </summary>
    public const string wall = "";
}
