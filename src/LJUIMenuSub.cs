/*
 * Secondary lobby buttons. They switch LJUIMenu's sub-panel, open the shop or tip screens, or show
 * achievements through game services, logging in first when the user is not authenticated.
 */
using UnityEngine;

using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.GameServices;

public class LJUIMenuSub : GUIBase
{
    public UISprite ic_achivements;

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (IsShow)
        {
            UpdateInfo();
        }
    }

    public void UpdateInfo()
    {
        ic_achivements.spriteName = "ic_achievements";
    }

    public void OnClickChallenge()
    {
        GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Challenge;
    }

    public void OnClickMission()
    {
    }

    public void OnClickOption()
    {
        GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Option;
    }

    public void OnClickAchieve()
    {
        if (GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
        {
            GSingletonMono<GVBGameServicesManager>.Inst.ShowAchievementsUI(new GameServiceViewClosed(this.OnAchievementsUICB));
        }
        else
        {
            GSingletonMono<GVBGameServicesManager>.Inst.Login(new LocalUser.AuthenticationCompletion(this.OnGameServiceLoginCB), 0f);
        }
    }
        
    /// <summary>
    /// Selects shop 2 and refreshes its contents before showing it.
    /// </summary>
    public void OnClickFree()
    {
        GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().nCurrentShop = 2;
        GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().UpdateInfo();
        GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
    }

    public void OnClickTip()
    {
        GSingletonMono<GUIManager>.Inst.Get<LJUITip>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
    }

    /// <summary>
    /// Same login flow as the lobby leaderboard: an error or failure ends silently, and success
    /// loads achievements and their descriptions before opening the achievements view.
    /// </summary>
    public void OnGameServiceLoginCB(bool success, string error)
    {
        if (!string.IsNullOrEmpty(error))
        {
            return;
        }

        if (success)
        {
            GSingletonMono<GVBGameServicesManager>.Inst.LoadAchievements(null);
            GSingletonMono<GVBGameServicesManager>.Inst.LoadAchievementDescriptions(null);
            GSingletonMono<GVBGameServicesManager>.Inst.ShowAchievementsUI(new GameServiceViewClosed(this.OnAchievementsUICB));
        }
    }

    private void OnAchievementsUICB(string _error)
    {
        if (!string.IsNullOrEmpty(_error))
        {
            return;
        }
    }
}
