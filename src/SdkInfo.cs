/*
 * SdkInfo carries an ad SDK type and a no-ads flag, and converts them to and from a string
 * dictionary. toDict stores both values as strings, and toSdkInfo parses them back.
 */
using System;
using System.Collections.Generic;

public class SdkInfo
{

    public AdSdkType sdkType;
    public bool noAd = false;

    public SdkInfo()
    {
        
    }

    public SdkInfo(AdSdkType currentSdk, bool noAd)
    {
        sdkType = currentSdk;
        this.noAd = noAd;

    }

    public Dictionary<string,object> toDict()
    {
        var dict = new Dictionary<string,object>();
        dict.Add("sdkType", sdkType.ToString());
        dict.Add("noAd", noAd.ToString());
        return dict;
    }

    public static SdkInfo toSdkInfo(Dictionary<string,object> dict)
    {
        
      // A missing key or an unparsable value throws here instead of falling back to a default.
      return  new SdkInfo(
            (AdSdkType)Enum.Parse(typeof(AdSdkType),dict["sdkType"].ToString()),
            bool.Parse(dict["noAd"].ToString()));
    }
}
