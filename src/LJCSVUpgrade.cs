/*
 * Loads upgrade rows from CSV into three tables chosen by each row's use column: default and
 * hidden rows, passive rows, and character-skill rows. Within a table, rows are grouped by upgrade
 * type into a list indexed by level. OnCallback, registered in the constructor, fills each record,
 * including an LJStatus built from many columns and an fValue taken from it, and places it at its
 * level. GetMaxLevel and GetData read the default table, the Character methods read the skill
 * table, and GetPassiveData reads the passive table; Release empties all three.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * @brief スブータシート(CSV→Formatting)『強化内容』のデータ保存管理
 */
public class LJCSVUpgrade : GCSVParser
{
	/// <summary>
	/// One upgrade level: type, level, texts, resource names, price, limits, order, use, an
	/// LJStatus of effect values, and fValue. Most fields sit in GCryptValue holders created on
	/// first access; status and fValue are plain fields.
	/// </summary>
	public struct S_Data
	{
		/// <summary>
		/// Kept as an int and cast back to E_TYPE, so out-of-range numbers from the CSV are
		/// preserved as they are.
		/// </summary>
		private GCryptValue<int> cvType;
		public E_TYPE eType
		{
			get
			{
				if (cvType == null){ cvType = new GCryptValue<int>(); }
				return (E_TYPE)cvType.value;
			}
			set
			{
				if (cvType == null){ cvType = new GCryptValue<int>(); }
				cvType.value = (int)value;
			}
		}

		private GCryptValue<int> cvLevel;
		public int nLevel
		{
			get
			{
				if (cvLevel == null){ cvLevel = new GCryptValue<int>(); }
				return cvLevel.value;
			}
			set
			{
				if (cvLevel == null){ cvLevel = new GCryptValue<int>(); }
				cvLevel.value = value;
			}
		}

		private GCryptValue<string> cvName;
		public string strName
		{
			get
			{
				if (cvName == null){ cvName = new GCryptValue<string>(); }
				return cvName.value;
			}
			set
			{
				if (cvName == null){ cvName = new GCryptValue<string>(); }
				cvName.value = value;
			}
		}

		private GCryptValue<string> cvSprite;
		public string strPrefab
		{
			get
			{
				if (cvPrefab == null){ cvPrefab = new GCryptValue<string>(); }
				return cvPrefab.value;
			}
			set
			{
				if (cvPrefab == null){ cvPrefab = new GCryptValue<string>(); }
				cvPrefab.value = value;
			}
		}

		private GCryptValue<string> cvPrefab;
		public string strSprite
		{
			get
			{
				if (cvSprite == null){ cvSprite = new GCryptValue<string>(); }
				return cvSprite.value;
			}
			set
			{
				if (cvSprite == null){ cvSprite = new GCryptValue<string>(); }
				cvSprite.value = value;
			}
		}

		private GCryptValue<string> cvInfo;
		public string strInfo
		{
			get
			{
				if (cvInfo == null){ cvInfo = new GCryptValue<string>(); }
				return cvInfo.value;
			}
			set
			{
				if (cvInfo == null){ cvInfo = new GCryptValue<string>(); }
				cvInfo.value = value;
			}
		}

		private GCryptValue<string> cvSimpleInfo;
		public string strSimpleInfo
		{
			get
			{
				if (cvSimpleInfo == null){ cvSimpleInfo = new GCryptValue<string>(); }
				return cvSimpleInfo.value;
			}
			set
			{
				if (cvSimpleInfo == null){ cvSimpleInfo = new GCryptValue<string>(); }
				cvSimpleInfo.value = value;
			}
		}

		private GCryptValue<int> cvPriceType;
		public E_PRICETYPE ePriceType
		{
			get
			{
				if (cvPriceType == null){ cvPriceType = new GCryptValue<int>(); }
				return (E_PRICETYPE)cvPriceType.value;
			}
			set
			{
				if (cvPriceType == null){ cvPriceType = new GCryptValue<int>(); }
				cvPriceType.value = (int)value;
			}
		}

		private GCryptValue<int> cvGold;
		public int nGold
		{
			get
			{
				if (cvGold == null){ cvGold = new GCryptValue<int>(); }
				return cvGold.value;
			}
			set
			{
				if (cvGold == null){ cvGold = new GCryptValue<int>(); }
				cvGold.value = value;
			}
		}

		private GCryptValue<int> cvLimitFloor;
		public int nLimitFloor
		{
			get
			{
				if (cvLimitFloor == null){ cvLimitFloor = new GCryptValue<int>(); }
				return cvLimitFloor.value;
			}
			set
			{
				if (cvLimitFloor == null){ cvLimitFloor = new GCryptValue<int>(); }
				cvLimitFloor.value = value;
			}
		}

		private GCryptValue<int> cvCash;
		public int nCash
		{
			get
			{
				if (cvCash == null){ cvCash = new GCryptValue<int>(); }
				return cvCash.value;
			}
			set
			{
				if (cvCash == null){ cvCash = new GCryptValue<int>(); }
				cvCash.value = value;
			}
		}

		private GCryptValue<int> cvOrder;
		public int nOrder
		{
			get
			{
				if (cvOrder == null){ cvOrder = new GCryptValue<int>(); }
				return cvOrder.value;
			}
			set
			{
				if (cvOrder == null){ cvOrder = new GCryptValue<int>(); }
				cvOrder.value = value;
			}
		}

		/// <summary>
		/// Effect values for this level, filled column by column in OnCallback.
		/// </summary>
		public LJStatus status;

		private GCryptValue<int> cvUse;
		public E_USE eUse
		{
			get
			{
				if (cvUse == null){ cvUse = new GCryptValue<int>(); }
				return (E_USE)cvUse.value;
			}
			set
			{
				if (cvUse == null){ cvUse = new GCryptValue<int>(); }
				cvUse.value = (int)value;
			}
		}

		private GCryptValue<string> cvIGAWorks;
		public string strIGAWorks
		{
			get
			{
				if (cvIGAWorks == null){ cvIGAWorks = new GCryptValue<string>(); }
				return cvIGAWorks.value;
			}
			set
			{
				if (cvIGAWorks == null){ cvIGAWorks = new GCryptValue<string>(); }
				cvIGAWorks.value = value;
			}
		}

		/// <summary>
		/// Copied from status.maxValue in OnCallback once every status column is set.
		/// </summary>
		public float fValue;
	}

	/// <summary>
	/// Levels per type for rows whose use is Default or Hide.
	/// </summary>
	Dictionary<E_TYPE, List<S_Data>> m_hashData;
	/// <summary>
	/// Levels per type for Passive rows; also exposed through hashPassive.
	/// </summary>
	Dictionary<E_TYPE, List<S_Data>> m_hashPassive;
	/// <summary>
	/// Levels per type for Character rows, read only by the Character methods.
	/// </summary>
	Dictionary<E_TYPE, List<S_Data>> m_hashChar;
	public Dictionary<E_TYPE, List<S_Data>> hashPassive { get { return m_hashPassive; } }

	/// <summary>
	/// Upgrade kinds are read from the type column as integers in declaration order. Unbeatable,
	/// MoveSpeed and MapScroll sit between Total and TotalAll, so a count that stops at Total
	/// leaves them out.
	/// </summary>
	public enum E_TYPE
	{
		None,
		Giant,
		Magnet,			// 磁石
		Shadow,			// 影武者
		Shield,			// シールド
		ChangeItem,		// イベントアイテム変化
		Spring,			// ばね効果時間
		SuperJump,		// U.F.O.効果高さ
		MegaJump,		// ロケットパンチ効果高さ
		JumpSuperGold,	// ジャンプ台スーパー時のゴールド増加
		JumpMegaGoldRate,// ジャンプ台メガ時のゴールド増加
		ObstacleIgnore,	// 障害物無効化
		ShieldPassive,	// 盾パッシブ
		Fever,			// 花火パレード時間
		AutoShieldTime,	// 自動シールドの持続時間
		AutoSnailTime,	// 自動巻き戻しの持続時間(km)
		AutoShadowTime,	// 自動影武者の持続時間(km)
		AutoMagnetTime,	// 自動マグネットの持続時間(km)

		Total,

		Unbeatable,		// 無敵(キャラスキル)
		MoveSpeed,		// 体感移動スピード(キャラスキル)
		MapScroll,		// 背景スクロール(キャラスキル)

		TotalAll,
	}

	/// <summary>
	/// Price kinds start at 1, so a price_type of 0, or a default S_Data, matches no named member.
	/// </summary>
	public enum E_PRICETYPE
	{
		Gold =	1,
		Cash =	2,

		Total = 3,
	}

	/// <summary>
	/// Selects the table OnCallback puts a row into; Hide and Default share one table.
	/// </summary>
	public enum E_USE
	{
		Hide,			// 非表示
		Default,		// 通常
		Passive,		// パッシブ
		Character,		// キャラスキル

		Total,
	}

	/* @brief コンストラクタ
	 * */
	public LJCSVUpgrade()
	{
		m_hashData = new Dictionary<E_TYPE, List<S_Data>>();
		m_hashPassive = new Dictionary<E_TYPE, List<S_Data>>();
		m_hashChar = new Dictionary<E_TYPE, List<S_Data>>();

		SetCallback(OnCallback);
	}

	~LJCSVUpgrade()
	{
		Release();
	}

	public override void Release()
	{
		base.Release();

		m_hashData.Clear();
		m_hashPassive.Clear();
		m_hashChar.Clear();
	}

	/*
	 * @brief CSV情報が来たら呼ばれるコールバック
	 */
	public void OnCallback(Dictionary<string, string> hashValue)
	{
		S_Data data = new S_Data();
		data.eType			= (E_TYPE)GetItem_Int(hashValue, "type");
		data.nLevel			= GetItem_Int(hashValue, "level");
		data.nOrder			= GetItem_Int(hashValue, "order");
		data.strName		= GetItem_Str(hashValue, "name");
		data.strPrefab		= GetItem_Str(hashValue, "prefab");
		data.strSprite		= GetItem_Str(hashValue, "sprite");
		data.ePriceType		= (E_PRICETYPE)GetItem_Int(hashValue, "price_type");
		// The price column goes to nGold, and the separate cash column goes to nCash.
		data.nGold			= GetItem_Int(hashValue, "price");
		data.nCash			= GetItem_Int(hashValue, "cash");
		data.strInfo		= GetItem_Str(hashValue, "info");
		// Status starts from LJStatus.zero and is then overwritten field by field, so any status
		// field not read below keeps the value LJStatus.zero gives it.
		data.status			= LJStatus.zero;
		data.nLimitFloor	= GetItem_Int(hashValue, "limit_floor");

		data.status.magnetTime			= GetItem_Float(hashValue, "magnet_time");
		data.status.superStarRate		= GetItem_Float(hashValue, "super_star_rate");
		data.status.giantTime			= GetItem_Float(hashValue, "giant_time");
		data.status.shadowTime			= GetItem_Float(hashValue, "shadow_time");
		data.status.shieldTime			= GetItem_Float(hashValue, "shield_time");
		data.status.changeItemTime		= GetItem_Float(hashValue, "changeitem_time");
		data.status.scoreRate			= GetItem_Float(hashValue, "score_rate");
		data.status.goldRate			= GetItem_Float(hashValue, "gold_rate");
		data.status.expRate				= GetItem_Float(hashValue, "exp_rate");
		data.status.springTime			= GetItem_Int(hashValue, "spring_time");
		data.status.jumpNormalFloor		= GetItem_Int(hashValue, "jump_normal_floor");
		data.status.jumpSuperFloor		= GetItem_Int(hashValue, "jump_super_floor");
		data.status.jumpMegaFloor		= GetItem_Int(hashValue, "jump_mega_floor");
		data.status.jumpSuperGold		= GetItem_Int(hashValue, "jump_super_gold");
		data.status.jumpMegaGoldRate	= GetItem_Int(hashValue, "jump_mega_gold_rate");
		data.status.obstacleIgnore		= GetItem_Int(hashValue, "obstacle_ignore");
		data.status.shieldPassive		= GetItem_Int(hashValue, "shield_passive");
		data.status.feverTime			= GetItem_Float(hashValue, "fever_time");
		data.status.autoShieldTime		= GetItem_Float(hashValue, "auto_shield_time");
		data.status.autoSnailTime		= GetItem_Float(hashValue, "auto_snail_time");
		data.status.autoShadowTime		= GetItem_Float(hashValue, "auto_shadow_time");
		data.status.autoMagnetTime		= GetItem_Float(hashValue, "auto_magnet_time");
		data.eUse						= (E_USE)GetItem_Int(hashValue, "use");
		data.strSimpleInfo				= GetItem_Str(hashValue, "simpleInfo");
		data.strIGAWorks				= GetItem_Str(hashValue, "igaworks");

		// Must come after the status assignments, because maxValue is read from the finished
		// status.
		data.fValue			= data.status.maxValue;

		// 使用属性ごとに格納
		Dictionary<E_TYPE, List<S_Data>> table = null;
		// Only the four named E_USE values pick a table, so the use column must hold 0 to 3.
		switch (data.eUse)
		{
			case E_USE.Default:
			case E_USE.Hide:
				table = m_hashData;
				break;
			case E_USE.Passive:
				table = m_hashPassive;
				break;
			case E_USE.Character:
				table = m_hashChar;
				break;
		}

		List<S_Data> dataList = null;
		// Each type gets its own list the first time it appears within the chosen table.
		if (!table.TryGetValue(data.eType, out dataList))
		{
			dataList = new List<S_Data>();
			table.Add(data.eType, dataList);
		}

		int nLevel = data.nLevel;
		// Pads the list with default entries up to the row's level, so levels may arrive in any
		// order. For example, an empty list given level 3 first gets four defaults at indices 0 to
		// 3, then index 3 is replaced; a later level 1 row fills index 1. A second row with the
		// same level overwrites the first.
		while (nLevel >= dataList.Count)
		{
			dataList.Add(new S_Data());
		}
		dataList[nLevel] = data;
	}

	/* @brief 最大レベルを求める
	 * @param[in]	eType	取得したい項目
	 * */
	public int GetMaxLevel(E_TYPE eType)
	{
		List<S_Data> dataList;

		// The count includes index 0, so if only levels 1 to 5 are loaded the result is 6. An
		// unknown type gives -1.
		if (m_hashData.TryGetValue(eType, out dataList))
		{
			return dataList.Count;
		}
		return -1;
	}

	/* @brief 指定のデータを取得
	 * @param[in]	eType	取得したい項目
	 * @param[in]	nLevel	取得したレベル
	 * */
	public S_Data GetData(E_TYPE eType, int nLevel)
	{
		List<S_Data> dataList;

		if (m_hashData.TryGetValue(eType, out dataList))
		{
			// Clamps only from above: with six entries, a request for level 9 reads index 5. Lower
			// values are used as given.
			nLevel = Mathf.Min(nLevel, dataList.Count - 1);
			return dataList[nLevel];
		}
		// An unknown type gives a default S_Data.
		return new S_Data();
	}

	/* @brief 最大レベルを求める(キャラスキル)
	 * @param[in]	eType	取得したい項目
	 * */
	public int GetMaxLevelCharacter(E_TYPE eType)
	{
		List<S_Data> dataList;

		if (m_hashChar.TryGetValue(eType, out dataList))
		{
			return dataList.Count;
		}
		// Unlike GetMaxLevel, an unknown type gives 0 here.
		return 0;
	}

	/* @brief 指定のデータを取得(キャラスキル)
	 * @param[in]	eType	取得したい項目
	 * @param[in]	nLevel	取得したレベル
	 * */
	public S_Data GetDataCharacter(E_TYPE eType, int nLevel)
	{
		List<S_Data> dataList;

		if (m_hashChar.TryGetValue(eType, out dataList))
		{
			// Clamps into 0 to Count - 1: with four entries, -2 reads index 0 and 7 reads index 3.
			nLevel = Mathf.Max(0, Mathf.Min(nLevel, dataList.Count - 1));
			return dataList[nLevel];
		}
		// An unknown skill type yields an empty record whose status is LJStatus.zero.
		return new S_Data{status = LJStatus.zero};
	}

	/* @brief パッシブのデータを取得
	 * @param[in]	eType	取得した項目
	 * @param[in]	nLevel	取得したレベル
	 * */
	public S_Data GetPassiveData(E_TYPE eType, int nLevel)
	{
		List<S_Data> dataList;

		if (m_hashPassive.TryGetValue(eType, out dataList))
		{
			// Same two-sided clamp as GetDataCharacter, applied to the passive table.
			nLevel = Mathf.Max(0, Mathf.Min(nLevel, dataList.Count - 1));
			return dataList[nLevel];
		}
		// An unknown passive type yields an empty record whose status is LJStatus.zero.
		return new S_Data{status = LJStatus.zero};
	}
}
