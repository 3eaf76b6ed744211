/*
 * UI_LogoScroll flashes a logo by sliding the "_FlashTex" texture offset across its dynamic
 * material. A two-state loop waits on a real-time regulator, then scrolls the offset left until it
 * passes RightFloat, then waits again.
 */
using UnityEngine;

/// <summary>
/// UV动画 Logo闪光 
/// </summary>
public class  UI_LogoScroll: MonoBehaviour
{
	
	enum ScrollState {
		Waitting,
		Scrolling,
	}
	public UITexture uiTexture;
	ScrollState curState = ScrollState.Waitting;
	
	const string flashTexName = "_FlashTex";//闪光贴图Texture2D名称
	Vector2 offset = Vector2.zero;	//闪动的偏移值
	Vector2 speed = new Vector2(-1.0f, 0.0f);//闪动的速度
	float LeftFloat = 0.4f;
	float RightFloat = -1.0f;
	
	FlexibleRealTimeRegulator realTimeRegulator = new FlexibleRealTimeRegulator();
	float WaitTime = 3.0f;
	
	//开始UV
	void Start()
	{
		ResetScrolling();
	}
	public void ResetScrolling(){
		curState = ScrollState.Waitting;
		// The first wait is 2 seconds. Later waits use WaitTime, which is 3 seconds.
		realTimeRegulator.ResetPeriodTime(2);
		offset.x = LeftFloat;

		if(uiTexture.drawCall != null && uiTexture.drawCall.dynamicMaterial != null)
		{
			uiTexture.drawCall.dynamicMaterial.SetTextureOffset(flashTexName, offset);
		}
	}
	void Update() {
		switch(curState){
		case ScrollState.Waitting:
		{
			if(realTimeRegulator.IsTimeEnd()){
				offset.x = LeftFloat;
				curState = ScrollState.Scrolling;
			}
		if(uiTexture.drawCall != null && uiTexture.drawCall.dynamicMaterial != null)
		{
			uiTexture.drawCall.dynamicMaterial.SetTextureOffset(flashTexName, offset);
		}
		}
			break;
		case ScrollState.Scrolling:
		{
		if(uiTexture.drawCall != null && uiTexture.drawCall.dynamicMaterial != null)
		{
				// At a speed of -1 per second, x moves from 0.4 to below -1.0, so a sweep takes
				// about 1.4 seconds. The offset only advances while the draw call material exists.
				offset += speed * RealTime.deltaTime;
			uiTexture.drawCall.dynamicMaterial.SetTextureOffset(flashTexName, offset);
				if(offset.x < RightFloat)
				{
					curState = ScrollState.Waitting;
					realTimeRegulator.ResetPeriodTime(WaitTime);
				}
			}
		}
			break;
		}
	}
}
