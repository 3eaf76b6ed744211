using UnityEngine;

/// <summary>
/// 用于配置Sdk功能
/// </summary>
public class SdkConfig : MonoBehaviour
{

}
