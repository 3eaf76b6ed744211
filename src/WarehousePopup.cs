/*
 * WarehousePopup is the selection popup. On show it hides the feature view unless the shop was
 * opened directly, and it picks which character or board panel to show depending on whether the
 * tutorial is finished. On hide it either returns to the main menu or restores the panel and
 * feature view.
 */
using UnityEngine;

public class WarehousePopup : PopupBase
{
	public override void Show ()
	{
		base.Show();

        // 隐藏商品架
        if (!SceneManager.ShowShopImmedietlyInSelecting)
        {
            Platform.HideFeatureView();
        }
        
		//如果是没新手引导的情况下就显示角色界面
		if(!GameData.Instance.settingData.isTutorialOver)
		{
			SelectSceneContainer.Instance.OnShowCharPanel ();
		}
		else
		{
			//新手引导之后：
			if(SelectSceneContainer.Instance.ShouldShowCharOrBoardOrNot == 1)
			{
				SelectSceneContainer.Instance.OnShowCharPanel (true,SelectSceneContainer.Instance.MostExpensiveCharIdx);
				return;
			}
			if(SelectSceneContainer.Instance.ShouldShowCharOrBoardOrNot == -1)
			{
				SelectSceneContainer.Instance.OnShowCharPanel (false,SelectSceneContainer.Instance.MostExpensiveBoardIdx);
				return;
			}
			//如果都不是就显示默认的角色界面
			SelectSceneContainer.Instance.OnShowCharPanel ();
		}

        
	}

    public override void Hide()
    {
        if (SceneManager.ShowShopImmedietlyInSelecting)
        {
            // In this branch base.Hide is not called. The flag is cleared after the switch so the
            // next Hide takes the normal path.
            SceneManager.SwitchToMainMenu();
            SceneManager.ShowShopImmedietlyInSelecting = false;
        }
        else
        {
            base.Hide();
            SelectSceneContainer.Instance.OnHideCharPanel();
            Platform.ShowFeatureView();
        }

    }
}
