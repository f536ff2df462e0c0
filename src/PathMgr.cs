/*
 * Resource paths for the level props, player, walls and effects, kept as constants for loading
 * through Gutil and EffectMgr.
 */
using UnityEngine;

public class PathMgr
{
    #region 道具路径
    /// <summary>
    /// A prefix: SceneBuild appends a random number from 1 to 4 to pick one of four grass prefabs.
    /// </summary>
    public const string pathGress = "Perfabs/grass/grass_0";
    public const string pathGoods = "Perfabs/Goods";
    public const string pathWell = "Perfabs/Well/Well_002";
    public const string pathBucket = "Perfabs/Well/Wooden barrel_02";
    public const string pathBox = "Perfabs/Well/case_01";
    
    #endregion

    public const string pathWallItem = "Game/Wall/WallItem";

    public const string pathPlayer = "Game/Player/Player";

    #region 特效
    public const string pathLawnMower = "Perfabs/Goods/Lawn mower_02";
    public const string pathGround = "Perfabs/Goods/land";
    public const string pathEffectUI = "Perfabs/Effects/E_UI_win";
    public const string pathEffectCutGrass = "Perfabs/Effects/E_cutgrass";
    public const string pathEffectHit = "Perfabs/Effects/E_zhuangjiyanchen";
    public const string pathEffectCarStay = "Perfabs/Effects/E_car_changtaiyanchen";
    #endregion
}
