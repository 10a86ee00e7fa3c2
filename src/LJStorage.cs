using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Saves the player's profile (LJUserManager and the achievement progress) in GCryptPlayerPrefs, one
/// key per value. While enabled it writes every value that changed at the end of each frame, which
/// is how the caches LJUserManager empties "so save" reach the disk. Load reads every key back; a
/// key never written gives the new player's value, except the install's first-time flags and volume,
/// which then stay as they are.
/// </summary>
public class LJStorage : GSingletonMono<LJStorage>
{
    public delegate void funcReset();

    private class S_Field
    {
        public string           strKey;
        public Func<string>     get;
        public Action<string>   set;    // null: the key was never saved
        public bool             IsInstall;  // belongs to the install, not the account
    }

    private List<S_Field>               m_listField = null;
    private Dictionary<string, string>  m_hashSaved = new Dictionary<string, string>();

    public bool isEnabled { get; set; }

    public bool wait { get; set; }

    private static LJUserManager user { get { return GSingletonMono<LJUserManager>.Inst; } }

    /// <summary>
    /// The install's values are read at once: the login scene checks bFirstTimeLogin right after
    /// first using this, before it calls Load.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        foreach (S_Field stField in fields)
        {
            if (stField.IsInstall)
                stField.set(GCryptPlayerPrefs.GetString(stField.strKey));
        }
    }

    //-------------------------------------------------------------------------------
    public void Load()
    {
        m_hashSaved.Clear();

        foreach (S_Field stField in fields)
        {
            string strValue = GCryptPlayerPrefs.GetString(stField.strKey);
            stField.set(strValue);

            if (null != strValue)
                m_hashSaved[stField.strKey] = strValue;
        }

        wait = false;
    }

    /// <summary>
    /// Account reset: the profile becomes a new player's and is saved over the old one, then
    /// onReset runs.
    /// </summary>
    public void Reset(funcReset onReset)
    {
        // Saving stays off until the login scene has loaded again, so nothing older is written back.
        isEnabled = false;

        // The old profile's scheduled notifications go with it, as a claim removes them.
        GSingletonMono<GVBNotificationManager>.Inst.Remove(user.timeReward.strNotificationID);
        GSingletonMono<GVBNotificationManager>.Inst.Remove(user.fortuneCookie.strNotificationID);
        user.Release();
        foreach (S_Field stField in fields)
            stField.set(null);

        _Save();

        if (null != onReset)
            onReset();
    }

    private void LateUpdate()
    {
        if (isEnabled)
            _Save();
    }

    private void _Save()
    {
        bool IsChanged = false;
        string strSaved = null;

        foreach (S_Field stField in fields)
        {
            string strValue = stField.get();
            if (m_hashSaved.TryGetValue(stField.strKey, out strSaved) && strSaved == strValue)
                continue;

            GCryptPlayerPrefs.SetString(stField.strKey, strValue);
            m_hashSaved[stField.strKey] = strValue;
            IsChanged = true;
        }

        if (IsChanged)
            GCryptPlayerPrefs.Save();
    }

    //-------------------------------------------------------------------------------
    private List<S_Field> fields
    {
        get
        {
            if (null != m_listField)
                return m_listField;

            m_listField = new List<S_Field>();

            _Add("gold", () => user.userInfo.nGold.ToString(), s => user.userInfo.nGold = _Int(s, LJConfig.INIT_GOLD));
            _Add("cash", () => user.userInfo.nCash.ToString(), s => user.userInfo.nCash = _Int(s, LJConfig.INIT_CASH));
            _Add("exp", () => user.userInfo.nExp.ToString(), s => user.userInfo.nExp = _Int(s, 0));
            _Add("selCharID", () => user.userInfo.nSelCharID.ToString(), s => user.userInfo.nSelCharID = _Int(s, LJConfig.INIT_CHARID));
            _Add("selPetID", () => user.userInfo.nSelPetID.ToString(), s => user.userInfo.nSelPetID = _Int(s, 0));
            _Add("selRelayID", () => user.userInfo.nSelRelayID.ToString(), s => user.userInfo.nSelRelayID = _Int(s, 0));
            _Add("totalFloor", () => user.totalScore.nFloor.ToString(), s => user.totalScore.nFloor = _Int(s, 0));

            // One best floor per play mode, under the key S_HighScore names.
            for (int i = 0, iMax = GSingleton<LJCSVManager>.Inst.playMode.hashData.Count; i < iMax; ++i)
            {
                int nMode = i;
                _Add(user.highScore.GetKey(nMode), () => user.highScore.GetFloor(nMode).ToString(), s => user.highScore.SetFloor(nMode, _Int(s, 0)));
            }

            // "0" is the text of an empty list; setting it clears the list (charList then holds the
            // default character 2).
            _Add("charList", () => user.charList, s => user.charList = s ?? "0");
            _Add("charUnlockList", () => user.charUnlockList, s => user.charUnlockList = s ?? "0");
            _Add("upgradeUnlockList", () => user.upgradeUnlockList, s => user.upgradeUnlockList = s ?? "0");
            _Add("boosterUnlockList", () => user.boosterUnlockList, s => user.boosterUnlockList = s ?? "0");
            _Add("modeUnlockList", () => user.modeUnlockList, s => user.modeUnlockList = s ?? "0");
            _Add("petList", () => user.petList, s => user.petList = s ?? "0");
            _Add("itemList", () => user.itemList, s => user.itemList = s ?? "0");
            _Add("upgradeList", () => user.upgradeList, s => user.upgradeList = s ?? "0");
            _Add("freeItemURLView", () => user.freeItemURLView, s => { user.freeItemURLView = s ?? "0"; if (null == s) user.InitURLView(); });
            _Add("achievements", () => GSingletonMono<LJAchievementsManager>.Inst.list, s => GSingletonMono<LJAchievementsManager>.Inst.list = s ?? "0");

            _Add("fortuneCookie", () => user.fortuneCookie.GetObjToStr(), s => { if (null == s) user.fortuneCookie.Reset(); else user.fortuneCookie.GetStrToObj(s); });
            // An empty text starts a new time reward.
            _Add("timeReward", () => user.timeReward.GetObjToStr(), s => user.timeReward.GetStrToObj(s ?? string.Empty));
            _Add("todayFirstLoginTime", () => user.strTodayFirstLoginTime, s => user.strTodayFirstLoginTime = s ?? string.Empty);
            _Add("todayADFirstShow", () => user.todayADFirstShow.ToString(), s => user.todayADFirstShow = (null != s) && bool.Parse(s));

            _Add("challengeRewardCount", () => user.nChallengeRewardCount.ToString(), s => user.nChallengeRewardCount = _Int(s, 0));
            _Add("inGameRewardCount", () => user.nInGameRewardCount.ToString(), s => user.nInGameRewardCount = _Int(s, 0));
            _Add("challengeFixedRewardCount", () => user.nChallengeFixedRewardCount.ToString(), s => user.nChallengeFixedRewardCount = _Int(s, 0));
            _Add("inGameFixedRewardCount", () => user.nInGameFixedRewardCount.ToString(), s => user.nInGameFixedRewardCount = _Int(s, 0));
            _Add("buyCount", () => user.buyCount.ToString(), s => user.buyCount = _Int(s, 1));
            // The ID past the finished tutorial; until none of its steps is left 0 is kept, so a quit in
            // the middle replays it from its start (a new player starts from 0 too).
            _Add("tutorial", () => (null == GSingletonMono<LJTutorialManager>.Inst.listCSV) ? GSingletonMono<LJTutorialManager>.Inst.currentID.ToString() : "0", s => { GSingletonMono<LJTutorialManager>.Inst.currentID = _Int(s, 0); GSingletonMono<LJTutorialManager>.Inst.enabled = true; });

            _Add("firstTimeLogin", () => user.bFirstTimeLogin.ToString(), s => { if (null != s) user.bFirstTimeLogin = bool.Parse(s); }).IsInstall = true;
            _Add("firstTimeGameServiceLogin", () => user.bFirstTimeGameServiceLogin.ToString(), s => { if (null != s) user.bFirstTimeGameServiceLogin = bool.Parse(s); }).IsInstall = true;
            _Add("firstTimeLobby", () => user.bFirstTimeLobby.ToString(), s => { if (null != s) user.bFirstTimeLobby = bool.Parse(s); }).IsInstall = true;
            _Add("firstTimePlay", () => user.bFirstTimePlay.ToString(), s => { if (null != s) user.bFirstTimePlay = bool.Parse(s); }).IsInstall = true;
            _Add("soundVolume", () => user.soundVolume.ToString(CultureInfo.InvariantCulture), s => { if (null != s) user.soundVolume = float.Parse(s, CultureInfo.InvariantCulture); }).IsInstall = true;

            // Last, since loading a mission also fills the challenge panels. No mission (id 0) is saved
            // as empty text, which loads as no mission without touching them.
            _Add("challenge", () => (0 == user.challenge.data.nID) ? string.Empty : user.challenge.GetObjToStr(), _SetChallenge);

            return m_listField;
        }
    }

    private S_Field _Add(string strKey, Func<string> get, Action<string> set)
    {
        S_Field stField = new S_Field();
        stField.strKey = strKey;
        stField.get = get;
        stField.set = set;
        m_listField.Add(stField);
        return stField;
    }

    private static int _Int(string strValue, int nDefault)
    {
        return (null == strValue) ? nDefault : GValueParse.IntParse(strValue);
    }

    /// <summary>
    /// The parser appends to the fruit list, so the mission is cleared first; with no save it stays
    /// cleared (id 0) and the lobby draws a new one.
    /// </summary>
    private static void _SetChallenge(string strValue)
    {
        LJUserManager.S_Challenge challenge = user.challenge;

        challenge.listItem.Clear();
        challenge.data = new LJCSVDailyMission.S_Data();
        challenge.nMissionitemCount = 0;
        challenge.nCurrentGetFruitIndex = 0;
        challenge.eChallengeState = LJUserManager.S_Challenge.E_ChallengeState.enable;

        if (null != strValue)
            challenge.GetStrToObj(strValue);
    }
}
