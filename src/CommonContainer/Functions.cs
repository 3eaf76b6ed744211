/*
 * Static helpers shared across scenes. They set layers recursively, and they log with the calling
 * method's name taken from the stack trace. They also do NGUI scaling maths based on the scene's
 * UIRoot. GetCameraFOV reads the manualHeight that AdaptiveUI writes, so its result depends on
 * whether AdaptiveUI has already run.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Reflection;

namespace CommonContainer
{
    public static class Functions
	{
        /// <summary>
        /// 置指定模型下面的所有mesh的层级
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="layer">Layer.</param>
		public static void SetLayerRecursively(GameObject obj, int layer)
		{
            // Passing true includes inactive children, and the result also contains obj's own
            // transform, so obj itself is relayered too.
            foreach(Transform trans in obj.GetComponentsInChildren<Transform>(true)) {
                trans.gameObject.layer = layer;
            }
        }

        public static void DebugError()
        {
            StackTrace stackTrace = new StackTrace();           // get call stack

            // Frame 0 is this helper and frame 1 is its caller, so the logged name is the method
            // that called DebugError.
            MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
            UnityEngine.Debug.LogError(methodBase.Name);
        }

        public static void DebugLog(string additionalInfo = "")
        {
            StackTrace stackTrace = new StackTrace();           // get call stack

            MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
            // A null or empty note logs only the caller's name; otherwise the output is
            // "Name--note".
            if (string.IsNullOrEmpty(additionalInfo))
            {
                UnityEngine.Debug.Log(methodBase.Name);
            }
            else
            {
                UnityEngine.Debug.Log(methodBase.Name + "--" + additionalInfo);
            }
        }

        public static void DebugWarning(string additionalInfo = "")
        {
            StackTrace stackTrace = new StackTrace();           // get call stack

            MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
            if (string.IsNullOrEmpty(additionalInfo))
            {
                UnityEngine.Debug.LogWarning(methodBase.Name);
            }
            else
            {
                UnityEngine.Debug.LogWarning(methodBase.Name + "--" + additionalInfo);
            }
        }

        /// <summary>
        /// 返回出实际参照当前UI准备的基于像素的实际尺寸
        /// </summary>
        /// <returns>The active screen size.</returns>
        /// <param name="realSize">像素尺寸</param>
        public static Vector2 GetActiveScreenSize(Vector2 realSize)
        {
            Vector2 uiTextureSize = realSize;

            UIRoot uiRoot = (UIRoot)UnityEngine.Object.FindObjectOfType(typeof(UIRoot));
            // With no UIRoot in the scene, the size passed in is returned unchanged.
            if (uiRoot != null)
            {
                // Example: activeHeight 800 on a 1600-pixel-tall screen gives 0.5, so a 200x100
                // pixel size becomes 100x50 UI units.
                float pixelSizeAdjustment = (float)uiRoot.activeHeight / UnityEngine.Screen.height;
                uiTextureSize.x = realSize.x * pixelSizeAdjustment;
                uiTextureSize.y = realSize.y * pixelSizeAdjustment;
            }

            return uiTextureSize;
        }

        /// <summary>
        /// 返回出实际参照当前UI准备的基于像素的实际尺寸
        /// </summary>
        /// <returns>The active screen size.</returns>
        /// <param name="width">像素宽</param>
        /// <param name="height">像素高</param>
        public static Vector2 GetActiveScreenSize(int width, int height)
        {
            Vector2 uiTextureSize = new Vector2(width, height);

            // Same scaling as the Vector2 overload, starting from integer width and height.
            UIRoot uiRoot = (UIRoot)UnityEngine.Object.FindObjectOfType(typeof(UIRoot));
            if (uiRoot != null)
            {
                float pixelSizeAdjustment = (float)uiRoot.activeHeight / UnityEngine.Screen.height;
                uiTextureSize.x = width * pixelSizeAdjustment;
                uiTextureSize.y = height * pixelSizeAdjustment;
            }

            return uiTextureSize;
        }

        public static void AdaptiveUI()
        {
            /*480*800 */
            int safeAreaWith = 480;//要保证的最小宽度
            int safeAreaHeight = 800;//要保证的最小高度

            //调整最小宽度和UIroot的比例
            UIRoot uiRoot = (UIRoot)UnityEngine.Object.FindObjectOfType(typeof(UIRoot));

            if (uiRoot != null)
            {
                // The screen is taller than 800/480 (about 1.667). Example: 1080x2340 gives
                // 2.1667, so manualHeight = round(480 / 1080 * 2340) = 1040, keeping the full 480
                // width visible.
                if (Convert.ToSingle(UnityEngine.Screen.height) / UnityEngine.Screen.width > Convert.ToSingle(safeAreaHeight) / safeAreaWith) //按宽度来缩放
                {
                    //按照宽度算出来的UIRoot高度(预留出来时按照宽度算的，最终还得按照小于这个值算)（屏幕高度/屏幕宽度）*宽度

                    uiRoot.manualHeight = Mathf.RoundToInt(Convert.ToSingle(safeAreaWith) / UnityEngine.Screen.width * UnityEngine.Screen.height);
                }
                else
                {
                    // Screens as wide as 480:800 or wider keep 800, so the 800 height always fits.
                    // A 1536x2048 tablet (ratio 1.333) lands here.
                    uiRoot.manualHeight = safeAreaHeight;
                }
            }
        }

        public static float GetCameraFOV(float currentFOV)
        {
            UIRoot uiRoot = (UIRoot)UnityEngine.Object.FindObjectOfType(typeof(UIRoot));
            // A UIRoot must exist here, since manualHeight is read without a null check. Example:
            // manualHeight 1040 gives a factor of 1.3, so a FOV of 60 becomes 78.
            float cameraFactor = uiRoot.manualHeight / 800f;

            return currentFOV * cameraFactor;
        }

        public static float GetAspectRatio()
        {
            float screenHeight = Screen.height;
            float screenWidth = Screen.width;

            UnityEngine.Debug.LogWarning(screenWidth);
            UnityEngine.Debug.LogWarning(screenHeight);

            // The result equals (height/width) divided by (800/480). Example: 1080x2340 gives 2340
            // * 480 / 1080 = 1040, and 1040 / 800 = 1.3. An exact 480:800 screen returns 1.
            float tempWith = screenHeight * 480 / screenWidth;
            return tempWith / 800;
        }
	}
}
