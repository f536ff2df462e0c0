/// <summary>
/// 游戏输入类型
/// </summary>
public enum InputType
{
    /// <summary>
    /// None is 0; Right and Left take 1 and 2, while Up and Down jump to 11 and 12, so horizontal
    /// and vertical inputs fall in separate numeric ranges.
    /// </summary>
    None,
    Right = 1,
    Left = 2,

    Up = 11,
    Down = 12
}
/// <summary>
/// 游戏语言
/// </summary>
public enum Language
{
    /// <summary>
    /// No member here has an explicit number, so each takes the previous value plus one, starting
    /// from None at 0; inserting a member mid-list shifts every later value.
    /// </summary>
    None,
    En,
    //中文
    Cn,
    NL,
    FR,
    DE,
    IT,
    ML,
    PT,
    XB,
    TW,
    JP,
    HY
}


public enum PrefsKey
{
    /// <summary>
    /// Keys sit in numeric blocks: 10000s, the 20000s block marked High, and the 90000s for
    /// settings; every value is explicit, so inserting a key renumbers nothing.
    /// </summary>
    Uid = 10000,
    Sex = 10001,
    UserName = 10002,
    Coin = 10003,
    GameTimes = 10004,
    SpeedLevel = 10005,
    PowerLevel = 10006,
    CoinLevel = 10007,
    OffLineLevel = 10008,
    ActionLevel = 10009,
    TimeLevel = 10010,
    HeartNum = 10011,
    loginDays = 10012,
    SingleScore =10013,
    PlayAction = 10014,
    Skin = 10015,
    Weapon =10016,
    //High
    HighScore = 20000,
    HighDistance = 20001,
    SeasonId=20002,
    CarId =20003,
    NoAdsRewardData =20004,
    HighSeasonScore=20005,
    LoginData = 20006,

    Music = 90000,
    Sound = 90001,
    MobelShake = 90002,
    IsGdpr = 90003,
    IsNoAds = 90004,
    Language = 90005,

}

public enum ViewName
{
    /// <summary>
    /// Base is 0 and each later view is one higher, in declaration order.
    /// </summary>
    Base,
    //首页
    Main,
    //游戏界面
    GamePlay,
    Result,
    //暂停界面
    Pause,
    //切换语言
    Language,
    //去除广告
    Noads,
    //GDPR
    Gdpr,
    RateUs,
    GM
}

public enum EPostType
{
    Fetch,
    Upload,
    FetchAD,
    Report,
}

public enum GameModel
{
    Action,
    Infinite
}

public enum GameState
{
    /// <summary>
    /// Values follow declaration order from Sucess at 0, so Relive and Relife are separate states
    /// with consecutive numbers.
    /// </summary>
    Sucess,
    Begin,
    Ready,
    Wait,
    Gaming,
    Relive,
    Relife,
    Pause,
    Result
}


public enum EventName
{
    /// <summary>
    /// Event numbers run from 10001 to 10029 with no gaps; C# accepts duplicate values, which would
    /// make two names compare equal.
    /// </summary>
    UpdateCoin = 10001,
    UpdateGameScore = 10002,
    UpdateGameCoin = 10003,
    UpdateLanguage = 10004,
    SuctionCoin = 10005,
    UpdateActionProgress = 10006,
    UpdateIce = 10007,
    UpdateBullet = 10008,
    UpdateBg =10009,
    UpdatePlayer = 10010,
    GetCoinEvent =10011,
    ChangeEnemyLife =10012,
    Bomb = 10013,
    ItemBlackHole =10014,
    ItemInvinvible =10015,

    MusicUpdate = 10016,

    BuySubscriptionSucess =10017,
    AddLifeCallBack = 10018,
    DoubleCoinCallBack = 10019,
    Up = 10020,
    Down =10021,
    Left = 10022,
    Right = 10023,
    AdMovieEnd =10024,
    AdClose = 10025,
    AdClick =10026,
    AdImpressed =10027,
    AdRequestCallBack =10028,
    NoAds = 10029,
}
