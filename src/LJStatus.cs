/*
 * Holds twenty-two numeric stats, six integers and sixteen floats, each kept in its own
 * GCryptValue wrapper and reached only through a matching property. Every property creates its
 * wrapper the first time it is read or written, so a plain new LJStatus() can be used without any
 * setup. Instances are combined with the + operator, which adds the two operands stat by stat into
 * a new object. The zero property gives an explicit all-zero starting value for such sums, and
 * maxValue reduces all twenty-two stats to the single largest number.
 */
using UnityEngine;

public class LJStatus {
	/// <summary>
	/// The wrapper fields start out null. Each one is created by its own property, so nothing here
	/// should read these fields directly without the same null check.
	/// </summary>
	private GCryptValue<float> m_cvMagnetTime;
	private GCryptValue<float> m_cvSuperStarRate;
	private GCryptValue<float> m_cvGiantTime;
	private GCryptValue<float> m_cvShadowTime;
	private GCryptValue<float> m_cvShieldTime;
	private GCryptValue<float> m_cvScoreRate;
	private GCryptValue<float> m_cvGoldRate;
	private GCryptValue<float> m_cvExpRate;
	private GCryptValue<float> m_cvChangeItemTime;
	private GCryptValue<float> m_cvSpringTime;
	private GCryptValue<int> m_cvJumpNormalFloor;
	private GCryptValue<int> m_cvJumpSuperFloor;
	private GCryptValue<int> m_cvJumpMegaFloor;
	private GCryptValue<int> m_cvJumpSuperGold;
	private GCryptValue<float> m_cvJumpMegaGoldRate;
	private GCryptValue<int> m_cvObstacleIgnore;
	private GCryptValue<int> m_cvShieldPassive;
	private GCryptValue<float> m_cvFeverTime;
	private GCryptValue<float> m_cvAutoShieldTime;
	private GCryptValue<float> m_cvAutoSnailTime;
	private GCryptValue<float> m_cvAutoShadowTime;
	private GCryptValue<float> m_cvAutoMagnetTime;

	/// <summary>
	/// Each accessor follows the same pattern: create the wrapper if it is missing, then read or
	/// write its value. A read before any write therefore creates a fresh wrapper and returns that
	/// wrapper's initial value. A new stat needs a field, a property written the same way, and an
	/// entry in maxValue, zero and the + operator.
	/// </summary>
	public int jumpNormalFloor {
		get { if(m_cvJumpNormalFloor == null) { m_cvJumpNormalFloor = new GCryptValue<int>(); } return m_cvJumpNormalFloor.value; }
		set { if(m_cvJumpNormalFloor == null) { m_cvJumpNormalFloor = new GCryptValue<int>(); } m_cvJumpNormalFloor.value = value; }
	}
	public int jumpSuperFloor {
		get { if(m_cvJumpSuperFloor == null) { m_cvJumpSuperFloor = new GCryptValue<int>(); } return m_cvJumpSuperFloor.value; }
		set { if(m_cvJumpSuperFloor == null) { m_cvJumpSuperFloor = new GCryptValue<int>(); } m_cvJumpSuperFloor.value = value; }
	}
	public int jumpMegaFloor {
		get { if(m_cvJumpMegaFloor == null) { m_cvJumpMegaFloor = new GCryptValue<int>(); } return m_cvJumpMegaFloor.value; }
		set { if(m_cvJumpMegaFloor == null) { m_cvJumpMegaFloor = new GCryptValue<int>(); } m_cvJumpMegaFloor.value = value; }
	}
	public int jumpSuperGold {
		get { if(m_cvJumpSuperGold == null) { m_cvJumpSuperGold = new GCryptValue<int>(); } return m_cvJumpSuperGold.value; }
		set { if(m_cvJumpSuperGold == null) { m_cvJumpSuperGold = new GCryptValue<int>(); } m_cvJumpSuperGold.value = value; }
	}
	public int obstacleIgnore {
		get { if(m_cvObstacleIgnore == null) { m_cvObstacleIgnore = new GCryptValue<int>(); } return m_cvObstacleIgnore.value; }
		set { if(m_cvObstacleIgnore == null) { m_cvObstacleIgnore = new GCryptValue<int>(); } m_cvObstacleIgnore.value = value; }
	}
	public int shieldPassive {
		get { if(m_cvShieldPassive == null) { m_cvShieldPassive = new GCryptValue<int>(); } return m_cvShieldPassive.value; }
		set { if(m_cvShieldPassive == null) { m_cvShieldPassive = new GCryptValue<int>(); } m_cvShieldPassive.value = value; }
	}

	/// <summary>
	/// The float stats start here and follow the same lazy pattern as the integer ones above.
	/// </summary>
	public float magnetTime {
		get { if(m_cvMagnetTime == null) { m_cvMagnetTime = new GCryptValue<float>(); } return m_cvMagnetTime.value; }
		set { if(m_cvMagnetTime == null) { m_cvMagnetTime = new GCryptValue<float>(); } m_cvMagnetTime.value = value; }
	}
	public float superStarRate {
		get { if(m_cvSuperStarRate == null) { m_cvSuperStarRate = new GCryptValue<float>(); } return m_cvSuperStarRate.value; }
		set { if(m_cvSuperStarRate == null) { m_cvSuperStarRate = new GCryptValue<float>(); } m_cvSuperStarRate.value = value; }
	}
	public float giantTime {
		get { if(m_cvGiantTime == null) { m_cvGiantTime = new GCryptValue<float>(); } return m_cvGiantTime.value; }
		set { if(m_cvGiantTime == null) { m_cvGiantTime = new GCryptValue<float>(); } m_cvGiantTime.value = value; }
	}
	public float shadowTime {
		get { if(m_cvShadowTime == null) { m_cvShadowTime = new GCryptValue<float>(); } return m_cvShadowTime.value; }
		set { if(m_cvShadowTime == null) { m_cvShadowTime = new GCryptValue<float>(); } m_cvShadowTime.value = value; }
	}
	public float shieldTime {
		get { if(m_cvShieldTime == null) { m_cvShieldTime = new GCryptValue<float>(); } return m_cvShieldTime.value; }
		set { if(m_cvShieldTime == null) { m_cvShieldTime = new GCryptValue<float>(); } m_cvShieldTime.value = value; }
	}
	public float scoreRate {
		get { if(m_cvScoreRate == null) { m_cvScoreRate = new GCryptValue<float>(); } return m_cvScoreRate.value; }
		set { if(m_cvScoreRate == null) { m_cvScoreRate = new GCryptValue<float>(); } m_cvScoreRate.value = value; }
	}
	public float goldRate {
		get { if(m_cvGoldRate == null) { m_cvGoldRate = new GCryptValue<float>(); } return m_cvGoldRate.value; }
		set { if(m_cvGoldRate == null) { m_cvGoldRate = new GCryptValue<float>(); } m_cvGoldRate.value = value; }
	}
	public float expRate {
		get { if(m_cvExpRate == null) { m_cvExpRate = new GCryptValue<float>(); } return m_cvExpRate.value; }
		set { if(m_cvExpRate == null) { m_cvExpRate = new GCryptValue<float>(); } m_cvExpRate.value = value; }
	}
	public float changeItemTime {
		get { if(m_cvChangeItemTime == null) { m_cvChangeItemTime = new GCryptValue<float>(); } return m_cvChangeItemTime.value; }
		set { if(m_cvChangeItemTime == null) { m_cvChangeItemTime = new GCryptValue<float>(); } m_cvChangeItemTime.value = value; }
	}
	public float springTime {
		get { if(m_cvSpringTime == null) { m_cvSpringTime = new GCryptValue<float>(); } return m_cvSpringTime.value; }
		set { if(m_cvSpringTime == null) { m_cvSpringTime = new GCryptValue<float>(); } m_cvSpringTime.value = value; }
	}
	public float jumpMegaGoldRate {
		get { if(m_cvJumpMegaGoldRate == null) { m_cvJumpMegaGoldRate = new GCryptValue<float>(); } return m_cvJumpMegaGoldRate.value; }
		set { if(m_cvJumpMegaGoldRate == null) { m_cvJumpMegaGoldRate = new GCryptValue<float>(); } m_cvJumpMegaGoldRate.value = value; }
	}
	public float feverTime {
		get { if(m_cvFeverTime == null) { m_cvFeverTime = new GCryptValue<float>(); } return m_cvFeverTime.value; }
		set { if(m_cvFeverTime == null) { m_cvFeverTime = new GCryptValue<float>(); } m_cvFeverTime.value = value; }
	}

	/// <summary>
	/// These four float stats are included in maxValue, zero and the + operator just like the
	/// others.
	/// </summary>
	public float autoShieldTime {
		get { if(m_cvAutoShieldTime == null) { m_cvAutoShieldTime = new GCryptValue<float>(); } return m_cvAutoShieldTime.value; }
		set { if(m_cvAutoShieldTime == null) { m_cvAutoShieldTime = new GCryptValue<float>(); } m_cvAutoShieldTime.value = value; }
	}
	public float autoSnailTime {
		get { if(m_cvAutoSnailTime == null) { m_cvAutoSnailTime = new GCryptValue<float>(); } return m_cvAutoSnailTime.value; }
		set { if(m_cvAutoSnailTime == null) { m_cvAutoSnailTime = new GCryptValue<float>(); } m_cvAutoSnailTime.value = value; }
	}
	public float autoShadowTime {
		get { if(m_cvAutoShadowTime == null) { m_cvAutoShadowTime = new GCryptValue<float>(); } return m_cvAutoShadowTime.value; }
		set { if(m_cvAutoShadowTime == null) { m_cvAutoShadowTime = new GCryptValue<float>(); } m_cvAutoShadowTime.value = value; }
	}
	public float autoMagnetTime {
		get { if(m_cvAutoMagnetTime == null) { m_cvAutoMagnetTime = new GCryptValue<float>(); } return m_cvAutoMagnetTime.value; }
		set { if(m_cvAutoMagnetTime == null) { m_cvAutoMagnetTime = new GCryptValue<float>(); } m_cvAutoMagnetTime.value = value; }
	}
	/// <summary>
	/// Returns the largest of all twenty-two stats in one float. For example, if giantTime is 5,
	/// jumpMegaFloor is 3 and every other stat is 0, the result is 5. Reading this property creates
	/// any wrappers that are still missing, because it goes through every getter.
	/// </summary>
	public float maxValue {
		get {
			// The running maximum starts at the lowest float, so any negative stats still give a
			// correct maximum. If every stat is 0, the result is 0, not this starting value.
			float value = System.Single.MinValue;
			value = Mathf.Max(value, magnetTime);
			value = Mathf.Max(value, superStarRate);
			value = Mathf.Max(value, giantTime);
			value = Mathf.Max(value, shadowTime);
			value = Mathf.Max(value, shieldTime);
			value = Mathf.Max(value, scoreRate);
			value = Mathf.Max(value, goldRate);
			value = Mathf.Max(value, expRate);
			value = Mathf.Max(value, changeItemTime);
			value = Mathf.Max(value, springTime);
			// The integer stats are cast to float so Mathf.Max can compare them with the float
			// stats. Integers above 2^24 in size may lose precision in this conversion.
			value = Mathf.Max(value, (float)jumpNormalFloor);
			value = Mathf.Max(value, (float)jumpSuperFloor);
			value = Mathf.Max(value, (float)jumpMegaFloor);
			value = Mathf.Max(value, (float)jumpSuperGold);
			value = Mathf.Max(value, jumpMegaGoldRate);
			value = Mathf.Max(value, (float)shieldPassive);
			value = Mathf.Max(value, (float)obstacleIgnore);
			value = Mathf.Max(value, feverTime);
			value = Mathf.Max(value, autoShieldTime);
			value = Mathf.Max(value, autoSnailTime);
			value = Mathf.Max(value, autoShadowTime);
			value = Mathf.Max(value, autoMagnetTime);
			return value;
		}
	}
	/// <summary>
	/// Builds a new instance on every read, so a caller that changes the result never affects later
	/// callers.
	/// </summary>
	public static LJStatus zero {
		// Every stat is set through its setter, so all twenty-two wrappers exist and hold 0 before
		// the object is returned. This makes it a neutral starting value for adding up many
		// LJStatus objects with +.
		get { return new LJStatus() {
				magnetTime = 0f,
				superStarRate = 0f,
				giantTime = 0f,
				shadowTime = 0f,
				shieldTime = 0f,
				scoreRate = 0f,
				goldRate = 0f,
				expRate = 0f,
				changeItemTime = 0f,
				springTime = 0f,
				jumpNormalFloor = 0,
				jumpSuperFloor = 0,
				jumpMegaFloor = 0,
				jumpSuperGold = 0,
				jumpMegaGoldRate = 0,
				obstacleIgnore = 0,
				shieldPassive = 0,
				feverTime = 0,
				autoShieldTime = 0,
				autoSnailTime = 0,
				autoShadowTime = 0,
				autoMagnetTime = 0,
			};
		}
	}

	/// <summary>
	/// Both operands must be non-null, because the first property read on a null operand throws
	/// NullReferenceException. Neither operand's stats are changed, although reading them creates
	/// any wrappers they still lack.
	/// </summary>
	public static LJStatus operator + (LJStatus lhs, LJStatus rhs) {
		// The result is a new object that gets the sum of each stat pair through its setters. For
		// example, a magnetTime of 2 plus 3.5 gives 5.5, and a jumpSuperGold of 1 plus 4 gives 5.
		// A chain such as zero + a + b therefore accumulates stats without changing a or b.
		return new LJStatus() {
				magnetTime = lhs.magnetTime + rhs.magnetTime,
				superStarRate = lhs.superStarRate + rhs.superStarRate,
				giantTime = lhs.giantTime + rhs.giantTime,
				shadowTime = lhs.shadowTime + rhs.shadowTime,
				shieldTime = lhs.shieldTime + rhs.shieldTime,
				scoreRate = lhs.scoreRate + rhs.scoreRate,
				goldRate = lhs.goldRate + rhs.goldRate,
				expRate = lhs.expRate + rhs.expRate,
				changeItemTime = lhs.changeItemTime + rhs.changeItemTime,
				springTime = lhs.springTime + rhs.springTime,
				jumpNormalFloor = lhs.jumpNormalFloor + rhs.jumpNormalFloor,
				jumpSuperFloor = lhs.jumpSuperFloor + rhs.jumpSuperFloor,
				jumpMegaFloor = lhs.jumpMegaFloor + rhs.jumpMegaFloor,
				jumpSuperGold = lhs.jumpSuperGold + rhs.jumpSuperGold,
				jumpMegaGoldRate = lhs.jumpMegaGoldRate + rhs.jumpMegaGoldRate,
				obstacleIgnore = lhs.obstacleIgnore + rhs.obstacleIgnore,
				shieldPassive = lhs.shieldPassive + rhs.shieldPassive,
				feverTime = lhs.feverTime + rhs.feverTime,
				autoShieldTime = lhs.autoShieldTime + rhs.autoShieldTime,
				autoSnailTime = lhs.autoSnailTime + rhs.autoSnailTime,
				autoShadowTime = lhs.autoShadowTime + rhs.autoShadowTime,
				autoMagnetTime = lhs.autoMagnetTime + rhs.autoMagnetTime,
		};
	}
}
