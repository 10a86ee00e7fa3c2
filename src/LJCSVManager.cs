/*
 * Single shared entry point to every game data table. The constructor registers each table's
 * parser with one GCSVManager under its resource path. Most table properties call Load on their
 * parser before handing it back, so a table is loaded when it is first used rather than up front.
 * Stage tables are handled apart: LoadAllStage registers one LJCSVStage per map row, and
 * IsLoadedStage reports whether those for a mode have finished. A separate tool stage is loaded
 * from a file name set at run time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LJCSVManager : GSingleton<LJCSVManager>
{
	/// <summary>
	/// Owns the registered parsers and their paths; every table field below is passed to it.
	/// </summary>
	private GCSVManager 				m_csvManager = new GCSVManager();
	private LJCSVCharacter				m_character = new LJCSVCharacter();
	private LJCSVFriends				m_friends = new LJCSVFriends();
	private LJCSVGround					m_ground = new LJCSVGround();
	private LJCSVWall					m_wall = new LJCSVWall();
	private LJCSVItem					m_item = new LJCSVItem();
    private LJCSVItemObject             m_itemObject = new LJCSVItemObject();
    private LJCSVUpgrade				m_upgrade = new LJCSVUpgrade();
    private LJCSVObstacle				m_obstacle = new LJCSVObstacle();
    private LJCSVPet					m_pet = new LJCSVPet();
    private LJCSVMap					m_map = new LJCSVMap();
	private LJCSVAlert					m_alert = new LJCSVAlert();
	private LJCSVBullet					m_bullet = new LJCSVBullet();
	private LJCSVMovePattern			m_movePattern = new LJCSVMovePattern();
	private LJCSVSpawnItemObject		m_SpawnItemObject = new LJCSVSpawnItemObject();
	private LJCSVGiftBox				m_giftBox = new LJCSVGiftBox();
	private LJCSVShop					m_Shop = new LJCSVShop();
    private LJCSVMapStage               m_mapStage = new LJCSVMapStage();
    private LJCSVFreeItemShop			m_freeItemShop = new LJCSVFreeItemShop();
    private LJCSVDailyMission			m_dailyMission = new LJCSVDailyMission();
	private LJCSVTip					m_tip = new LJCSVTip();
	private LJCSVReward					m_reward = new LJCSVReward();
	private LJCSVAchievements			m_achievements = new LJCSVAchievements();
	private LJCSVFortuneCookie			m_fortuneCookie = new LJCSVFortuneCookie();
    private LJCSVTutorial				m_tutorial = new LJCSVTutorial();
    private LJCSVTalk					m_talk = new LJCSVTalk();
    private LJCSVPlayMode               m_playMode = new LJCSVPlayMode();
    private LJCSVModeReward				m_modeReward = new LJCSVModeReward();


    /// <summary>
    /// Stage parsers keyed by map row id, filled by LoadAllStage and empty until that runs.
    /// </summary>
    private Dictionary<int, LJCSVStage> m_hashStageCSV = new Dictionary<int, LJCSVStage>();
    /// <summary>
    /// Extra stage parser for the file named by stageFileTool, kept outside m_hashStageCSV.
    /// </summary>
    private LJCSVStage					m_stageTool = new LJCSVStage();
	private string						m_strStageFileTool = string.Empty;

	/// <summary>
	/// Registers each table's parser with its path under CSV/ without loading it. m_mapStage is not
	/// registered here, and stage files are added later by LoadAllStage and LoadStageTool.
	/// </summary>
	public LJCSVManager()
	{
		m_csvManager.Add(m_character, 			"CSV/LJCSVCharacter");
		m_csvManager.Add(m_ground, 				"CSV/LJCSVGround");
		m_csvManager.Add(m_wall, 				"CSV/LJCSVWall");
		m_csvManager.Add(m_item, 				"CSV/LJCSVItem");
        m_csvManager.Add(m_itemObject,          "CSV/LJCSVItemObject");
		m_csvManager.Add(m_upgrade, 			"CSV/LJCSVUpgrade");
        m_csvManager.Add(m_obstacle,            "CSV/LJCSVObstacle");
        m_csvManager.Add(m_pet,                 "CSV/LJCSVPet");
        m_csvManager.Add(m_map,                 "CSV/LJCSVMap");
		m_csvManager.Add(m_alert,				"CSV/LJCSVAlert");
		m_csvManager.Add(m_bullet,				"CSV/LJCSVBullet");
		m_csvManager.Add(m_movePattern,			"CSV/LJCSVMovePattern");
		m_csvManager.Add(m_SpawnItemObject,		"CSV/LJCSVSpawnItemObject");
		m_csvManager.Add(m_giftBox,				"CSV/LJCSVGiftBox");
		m_csvManager.Add(m_Shop,				"CSV/LJCSVShop");
        m_csvManager.Add(m_freeItemShop,        "CSV/LJCSVFreeItemShop");
        m_csvManager.Add(m_dailyMission,        "CSV/LJCSVDailyMission");
		m_csvManager.Add(m_friends,				"CSV/LJCSVFriends");
		m_csvManager.Add(m_tip,					"CSV/LJCSVTip");
		m_csvManager.Add(reward,				"CSV/LJCSVReward");
		m_csvManager.Add(m_achievements,		"CSV/LJCSVAchievements");
		m_csvManager.Add(m_fortuneCookie,		"CSV/LJCSVFortuneCookie");
		m_csvManager.Add(m_tutorial,			"CSV/LJCSVTutorial");
		m_csvManager.Add(m_talk,				"CSV/LJCSVTalk");
		m_csvManager.Add(m_playMode,			"CSV/LJCSVPlayMode");
		m_csvManager.Add(m_modeReward,			"CSV/LJCSVModeReward");
    }

	public string stageFileTool
	{
		set { m_strStageFileTool = value;}
		get { return m_strStageFileTool;}
	}

	/// <summary>
	/// Loads only when a file name has been set and the tool stage is not yet loaded; with an empty
	/// name it returns the parser as it stands.
	/// </summary>
	public LJCSVStage	stageTool
	{
		get 
		{
			if (string.IsNullOrEmpty(m_strStageFileTool) == false && m_stageTool.isLoaded == false)
			{
				LoadStageTool();
			}

			return m_stageTool;
		}
	}
	

	/// <summary>
	/// Releases the old contents first, then registers and loads the parser under CSV/ plus the
	/// stored name, so setting a new stageFileTool and calling this swaps in that file. Example: a
	/// name of Test loads CSV/Test.
	/// </summary>
	public void		LoadStageTool()
	{
		m_stageTool.Release();
		m_csvManager.Add(m_stageTool, "CSV/" + m_strStageFileTool);
		m_csvManager.Load(m_stageTool);
	}

	////////////////////////////////////////////////////////////

	public GCSVManager csv				{get{return m_csvManager;}}
	
	/// <summary>
	/// Load runs on every access before the parser is returned; each table property below follows
	/// the same pattern except mapStage.
	/// </summary>
	public LJCSVCharacter character
	{ 
		get
		{
			m_csvManager.Load(m_character);
			return m_character;
		}
	}
	
	public LJCSVGround ground
	{ 
		get
		{
			m_csvManager.Load(m_ground);
			return m_ground;
		}
	}
	
	public LJCSVWall wall
	{ 
		get
		{
			m_csvManager.Load(m_wall);
			return m_wall;
		}
	}
	
	public LJCSVItem item
	{ 
		get
		{
			m_csvManager.Load(m_item);
			return m_item;
		}
	}

    public LJCSVItemObject itemObject
    { 
        get
        {
            m_csvManager.Load(m_itemObject);
            return m_itemObject;
        }
    }
	
	public LJCSVUpgrade upgrade
	{
		get
		{
			m_csvManager.Load(m_upgrade);
			return m_upgrade;
		}
	}
	
	public LJCSVObstacle obstacle
	{ 
		get
		{
			m_csvManager.Load(m_obstacle);
			return m_obstacle;
		}
	}

    public LJCSVPet pet
    {
        get
        {
            m_csvManager.Load(m_pet);
            return m_pet;
        }
    }

	public LJCSVMap map
	{ 
		get
		{
			m_csvManager.Load(m_map);
			return m_map;
		}
	}
	
	public LJCSVAlert alert
	{
		get
		{
			m_csvManager.Load(m_alert);
			return m_alert;
		}
	}
	
	public LJCSVBullet bullet
	{
		get
		{
			m_csvManager.Load(m_bullet);
			return m_bullet;
		}
	}
	
	public LJCSVMovePattern movePattern
	{
		get
		{
			m_csvManager.Load(m_movePattern);
			return m_movePattern;
		}
	}
	
	public LJCSVSpawnItemObject spawnItemObject
	{
		get
		{
			m_csvManager.Load(m_SpawnItemObject);
			return m_SpawnItemObject;
		}
	}
	
	public LJCSVGiftBox giftBox
	{
		get
		{
			m_csvManager.Load(m_giftBox);
			return m_giftBox;
		}
	}
	
	public LJCSVShop shop
	{
		get
		{
			m_csvManager.Load(m_Shop);
			return m_Shop;
		}
	}
	
    public LJCSVFreeItemShop	freeItemShop
    {
        get
        {
            m_csvManager.Load(m_freeItemShop);
            return m_freeItemShop;
        }
    }

    public LJCSVDailyMission	dailyMission
    {
        get
        {
            m_csvManager.Load(m_dailyMission);
            return m_dailyMission;
        }
    }
	
	public LJCSVTip	tip
    {
        get
        {
            m_csvManager.Load(m_tip);
            return m_tip;
        }
    }
	
	public LJCSVFriends	friends
	{
		get
		{
			m_csvManager.Load(m_friends);
			return m_friends;
		}
	}
	
	public LJCSVReward	reward
	{
		get
		{
			m_csvManager.Load(m_reward);
			return m_reward;
		}
	}
	
	public LJCSVAchievements	achievements
	{
		get
		{
			m_csvManager.Load(m_achievements);
			return m_achievements;
		}
	}
	
	public LJCSVFortuneCookie	fortuneCookie
	{
		get
		{
			m_csvManager.Load(m_fortuneCookie);
			return m_fortuneCookie;
		}
	}

    public LJCSVTutorial tutorial
    {
        get
        {
            m_csvManager.Load(m_tutorial);
            return m_tutorial;
        }
    }
	
	public LJCSVTalk talk
    {
        get
        {
            m_csvManager.Load(m_talk);
            return m_talk;
        }
    }

    public LJCSVPlayMode playMode
    {
        get
        {
            m_csvManager.Load(m_playMode);
            return m_playMode;
        }
    }
	
	public LJCSVModeReward modeReward
    {
        get
        {
            m_csvManager.Load(m_modeReward);
            return m_modeReward;
        }
    }

    /// <summary>
    /// Returns the parser without a Load call, unlike the other table properties.
    /// </summary>
    public LJCSVMapStage mapStage
    {
        get
        {
            return m_mapStage;
        }
    }

    /// <summary>
    /// Keeps calling the parameterless Load, which names no parser, until it returns false.
    /// </summary>
    public void Reload()
    {
        while (m_csvManager.Load())
        {
        }
    }

    /// <summary>
    /// Returns null when LoadAllStage has not added a parser for that map row id.
    /// </summary>
    public LJCSVStage GetStage(int nID)
    {
        LJCSVStage csvStage = null;
        if(m_hashStageCSV.TryGetValue(nID, out csvStage))
        {
            return csvStage;
        }
        return null;
    }

    /// <summary>
    /// Builds the stage parsers once; a non-empty m_hashStageCSV means it already ran. Reading map
    /// through the singleton loads the map table first. Each map row gets a parser registered at
    /// CSV/mode/row id, so mode 2 with row id 15 gives CSV/2/15. The parsers are registered here
    /// but not loaded.
    /// </summary>
    public void LoadAllStage()
    {
        if (0 < m_hashStageCSV.Count)
            return;

        foreach (KeyValuePair<int, Dictionary<int, List<LJCSVMap.S_Data>>> pair in GSingleton<LJCSVManager>.Inst.map.hashData)
        {
            foreach (KeyValuePair<int, List<LJCSVMap.S_Data>> pair2 in pair.Value)
            {
                for (int i = 0; i < pair2.Value.Count; i++)
                {
                    LJCSVStage csvStage = new LJCSVStage();                    
                    string strCSVFile = string.Format("CSV/{0}/{1}", pair.Key, pair2.Value[i].nID);
                    m_csvManager.Add(csvStage, strCSVFile);

                    // Keyed by row id alone, so two map rows with the same id in different modes
                    // or stages make Dictionary.Add throw partway through. The dictionary is then
                    // left partly filled, and the non-empty check makes later calls skip the rest.
                    m_hashStageCSV.Add(pair2.Value[i].nID, csvStage);
                }
            }
        }
    }

    /// <summary>
    /// Returns false as soon as one stage parser of the mode reports isLoaded false. A mode missing
    /// from the map counts as loaded, and so do rows with no parser because LoadAllStage has not
    /// run; the result is true in both cases.
    /// </summary>
    public bool IsLoadedStage(int nMode)
    {
        Dictionary<int, List<LJCSVMap.S_Data>> _hashStageIDData = null;
        if (GSingleton<LJCSVManager>.Inst.map.hashData.TryGetValue(nMode, out _hashStageIDData))
        {
            foreach (KeyValuePair<int, List<LJCSVMap.S_Data>> pair2 in _hashStageIDData)
            {
                for (int i = 0; i < pair2.Value.Count; i++)
                {
                    LJCSVStage csvStage = null;
                    if (m_hashStageCSV.TryGetValue(pair2.Value[i].nID, out csvStage))
                    {
                        if (csvStage.isLoaded == false)
                            return false;
                    }
                }
            }
        }

        return true;
    }
}
