/*
 * Keeps per-type achievement progress as GCryptValue integers keyed by the E_TYPE number, and
 * exposes it as a cached string through list for saving and loading. UpdateProgress changes a
 * counter, empties the cache so list rebuilds it on the next read, and, when game services are
 * authenticated, reports each configured tier the counter has reached that is not already
 * complete.
 */
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class LJAchievementsManager : GSingletonMono<LJAchievementsManager>
{
	private Dictionary<int, GCryptValue<int>> m_hashList = new Dictionary<int, GCryptValue<int>>();

	/// <summary>
	/// Serialized form of m_hashList; empty means the getter must rebuild it.
	/// </summary>
	private string m_strList = string.Empty;

    public string list
    {
        get
        {
			if(string.IsNullOrEmpty(m_strList))
				m_strList = GCryptPlayerPrefs.ConvertObj2Str(m_hashList);

            return m_strList;
        }

        set
        {
			// An empty value leaves m_hashList untouched, so the next read serializes the current
			// dictionary again.
			if(!string.IsNullOrEmpty(value))
				GCryptPlayerPrefs.ConvertStr2Obj(m_hashList, value);

			m_strList = value;
        }
    }

	public int GetProgress(LJCSVAchievements.E_TYPE eType)
	{
		int nType = (int)eType;
		if(!m_hashList.ContainsKey(nType))
			m_hashList[nType] = new GCryptValue<int>(0);

		return m_hashList[nType].value;
	}

    public void UpdateProgress(LJCSVAchievements.E_TYPE eType, int nValue)
    {
		List<LJCSVAchievements.S_Data> data = null;
		if(GSingleton<LJCSVManager>.Inst.achievements.hashData.TryGetValue(eType, out data))
		{
			int nType = (int)eType;
			if(!m_hashList.ContainsKey(nType))
				m_hashList[nType] = new GCryptValue<int>(0);
			
			// MaxFloor keeps the latest value, while Coin_InGame and Play add to it; other types
			// keep their count but still run the report loop.
			switch(eType)
			{
			case LJCSVAchievements.E_TYPE.MaxFloor:
				m_hashList[nType].value = nValue;
				break;
			case LJCSVAchievements.E_TYPE.Coin_InGame:
				m_hashList[nType].value += nValue;
				break;
			case LJCSVAchievements.E_TYPE.Play:
				m_hashList[nType].value += nValue;
				break;
			}

			m_strList = string.Empty;

			if (GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
			{
				for (int i = 0, max = data.Count; i < max; i++)
				{
					VoxelBusters.NativePlugins.Achievement ach = GSingletonMono<GVBGameServicesManager>.Inst.FindAchievement(data [i].strGlobalID);
					if(ach != null && Mathf.Approximately((float)ach.PercentageCompleted, 100))
						continue;

					// Tiers at or below the counter are reported, e.g. thresholds 10 and 50 with
					// progress 30 report only the first.
					if(data[i].nValue <= m_hashList[nType].value)
						GSingletonMono<GVBGameServicesManager>.Inst.ReportProgressWithGlobalID(data[i].strGlobalID, 1, null);
				}
			}
		}
    }
}
