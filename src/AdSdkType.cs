/// <summary>
/// Ad channels that the SDK setting (Resources/Config/SdkInfo) can name; NONE means no ad SDK.
/// </summary>
public enum AdSdkType
{
    NONE,
    OPPO,
    VIVO,
    MI,
    HUAWEI,
    PANGOLIN,
    MOMOYU,
    ERSANSAN,
    MGC
}
