/*
 * A persistent overlay reports video ad loading. Instance creates it from
 * CytarenSdk.Instance.loadingAdPref on first access and keeps it across scene loads.
 * ProcessLoadingResult shows the panel, writes failure text when needed, and hides the panel one
 * second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 视频广告加载失败显示UI
/// </summary>
public class LoadingVideoAdsProcess : MonoBehaviour
{
    static private LoadingVideoAdsProcess _instance;
    static public LoadingVideoAdsProcess Instance
    {
        get{
            if(_instance == null)
            {
                _instance = Instantiate(CytarenSdk.Instance.loadingAdPref);
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }

    public GameObject loading_result;
    public GameObject loading_ads;

	void OnEnable()
	{

	}

    void Start()
    {
        
    }

    void Update()
    {
        
    }
    public void ResetLoadingHint()
    {
        loading_result.GetComponent<Text>().text = "The Video is Loading... \n Please Wait !";
    }
    public void DisableLoadingResult()
    {
        loading_ads.SetActive(false);
    }
    /// <summary>
    /// When _isFail is false, the text is left as it was, for example the hint written by
    /// ResetLoadingHint.
    /// </summary>
    public void ProcessLoadingResult(bool _isFail, bool isCn = false)
    {
        if (_isFail)
        {
            string failText;
            if(isCn)
            {
                failText = "视频加载失败!!";
            }
            else
            {
                failText = "Video Loading Fail !!";
            }
            loading_result.GetComponent<Text>().text = failText ;
        }
        loading_ads.SetActive(true);

        // Each call starts its own coroutine, so an earlier call still hides the panel one second
        // after that earlier call.
        StartCoroutine(DisableLoadingAdsUI());
    }

    IEnumerator DisableLoadingAdsUI()
    {
        yield return new WaitForSeconds(1f);
        loading_ads.SetActive(false);
    }
}
