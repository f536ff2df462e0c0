/*
 * Ad placement name constants, plus a record pairing a placement with its request time.
 */
using UnityEngine;

public class Adsit
{
    public const string GameEnd = "GameEnd";
    public const string Banner = "Banner";
    public const string SkipLevel = "SkipLevel";
}


public class AdsitData {
    public string adSite;
    public long adReqTime;
}
