/*
 * Builds a 1x1 texture as a GUIStyle background, black at first and recoloured by SetFadeColor. It
 * also finds the UI "texFade" texture if none is assigned, and shows it. SetFadeTexAlpha fades
 * that texture and FadeOver destroys its object.
 */
using UnityEngine;

public class MCameraFade : MonoBehaviour
{
    /// <summary>
    /// 纯色图片（黑色）
    /// </summary>
    public Texture2D fadeTex;
    /// <summary>
    /// 当前图片的颜色（即当前界面变成了什么颜色）
    /// </summary>
    public Color currColor;
    /// <summary>
    /// 绘制的是一张图片，通过GUIStyle的background属性将fadeTex设为背景。
    /// </summary>
    public GUIStyle style;

    public UITexture fadeTex2;
    void Start()
    {
        ///黑色纯色贴图
        currColor = Color.black;
        fadeTex = new Texture2D(1, 1);
        fadeTex.SetPixel(0, 0, Color.black);
        fadeTex.Apply();

        style = new GUIStyle();
        style.normal.background = fadeTex;

        // 未指定时从UI根节点下查找渐变贴图
        if (!fadeTex2)
        {
            fadeTex2 = UIController.Instance.transform.Find("texFade").GetComponent<UITexture>();
        }
        if (fadeTex2)
        {
            fadeTex2.gameObject.SetActive(true);
        }
    }

    public void SetFadeTexAlpha(float alpha)
    {
        // White with only alpha changed, so the texture keeps its own colour and only its opacity
        // varies.
        fadeTex2.color = new Color(1f, 1f, 1f, alpha);
    }

    public void SetFadeColor(Color color)
    {
        currColor = color;
        // Apply is needed before the new pixel colour is used in drawing.
        fadeTex.SetPixel(0, 0, currColor);
        fadeTex.Apply();
    }

    public void FadeOver()
    {
        Destroy(fadeTex2.gameObject);
    }
}
