/*
 * Turns character table rows into S_Data records keyed by character id, and groups those ids by
 * passive bonus type. The constructor registers OnCallback with the GCSVParser base through
 * SetCallback. Each dictionary of column name to cell text handed to OnCallback is read with the
 * base's GetItem_* helpers into one S_Data, which is added to m_hashData and then appended to the
 * m_hashPassive list for its passive type. GetData, GetDataPassiveID and hashData are the read
 * side, and Release empties both maps. Every scalar in S_Data sits in a private GCryptValue
 * wrapper that is reached only through a property, and that property creates the wrapper the first
 * time either accessor runs.
 */
using UnityEngine;
using System.Collections.Generic;

//============================================================
// λ©μΈ μΊλ¦­ν° κ΄λ ¨ csvμλ½±ν¬.
//============================================================
public class LJCSVCharacter : GCSVParser
{
    #region enum_define
    /// <summary>
    /// Purchase kinds stored in S_Data.eType. The values start at 1, so the implicit Total is 5.
    /// OnCallback casts the price_type column straight to this enum with no range check, so a cell
    /// of 0 or 9 is kept as that raw number.
    /// </summary>
    public enum E_PRICE_TYPE
    {
        Gold = 1,
        Cash = 2,
        FaceBook = 3,
        Limit = 4,
        Total,
    };
    /// <summary>
    /// Angler takes its value from LJConfig.SET_CHARACTER_FACEBOOK, so it always equals whatever id
    /// that setting holds rather than a number fixed in this file.
    /// </summary>
    public enum E_ID { Angler = LJConfig.SET_CHARACTER_FACEBOOK }    // character ids the code names
    #endregion


    #region struct_define
    /// <summary>
    /// Indexes S_Data.stFX. Total equals 2 and is the array length OnCallback allocates, so Normal
    /// is slot 0 and Fever is slot 1. Adding a member before Total grows the array, but OnCallback
    /// fills only the two slots it names.
    /// </summary>
    public enum E_SEL_FX
    {
        Normal = 0,                                             // λ¬λ¦¬κΈ° ν¨κ³Όμ
        Fever = 1,                                              // λ¬λ¦¬κΈ° ν¨κ³Όμ
        Total,                                                  // μ λΆ μ΄μ 
    };

    // μ ν¨κ³Όμ ꡬ쑰μ²΄.
    public struct S_FX
    {
        /// <summary>
        /// One set of run and jump effect names plus jump, run and landing sound names. OnCallback
        /// fills one copy from the columns ending in _default and one from the columns ending in
        /// _fever. The effect jump column uses the stem jump_sp where the matching sound column
        /// uses jump_super.
        /// </summary>
        public string strEffectRun;                             // λ¬λ¦¬κΈ° ν¨κ³Όμ
        public string strEffectJumpNormal;                      // λλΎκΈ° ν¨κ³Όμ.
        public string strEffectJumpSP;                             // λλΎκΈ° ν¨κ³Όμ.
        public string strEffectJumpMega;                        // λλΎκΈ° ν¨κ³Όμ.
        public string strEffectJumpTurn;                        // λλΎκΈ° ν¨κ³Όμ.

        /// <summary>
        /// For the Normal slot these come from sound_jump_normal_default through
        /// sound_jump_turn_default. For the Fever slot they come from the same stems with _fever.
        /// </summary>
        public string strSoundJumpNormal;                       // μ ν μ¬μ΄λ.
        public string strSoundJumpSuper;                        // μ ν μ¬μ΄λ.
        public string strSoundJumpMega;                         // μ ν μ¬μ΄λ.
        public string strSoundJumpTurn;                         // μ ν μ¬μ΄λ.

        /// <summary>
        /// The run and landing sounds are read after the jump sounds, from sound_run_ and
        /// sound_landing_ plus the mode suffix.
        /// </summary>
        public string strSoundRun;                              // λ¬λ¦¬κΈ° μ¬μ΄λ.
        public string strSoundLanding;                          // μ°©μ§ μ¬μ΄λ.
    };
    #endregion


    #region struct_define
    /// <summary>
    /// One character row. Scalar data lives in private wrapper fields with public properties below.
    /// vAngle, stFX and status are plain public fields that OnCallback writes directly.
    /// </summary>
    public struct S_Data
    {
        /// <summary>
        /// Each wrapper starts null in a new or default S_Data. The matching property allocates it
        /// on first get or set, so no constructor has to prepare these fields.
        /// </summary>
        private GCryptValue<int>cvID;                           // μΊλ¦­ν° ID.
        private GCryptValue<string> cvName;                     // μΊλ¦­ν° μ΄λ¦.
        private GCryptValue<string> cvTexture;                  // νμΌ μ΄λ¦.
        private GCryptValue<string> cvSprite;                   // μ€νλΌμ΄νΈ.
        private GCryptValue<string> cvPrefab;                   // νλ¦¬ν© μ΄λ¦.
        private GCryptValue<string> cvUIPrefab;                 // UI μ€λΈμ νΈ νλ¦¬ν©.
        private GCryptValue<string> cvSoundShop;                // μ μ  μ¬μ΄λ.
        private GCryptValue<string> cvSoundResult;              // κ²°κ³Ό μ¬μ΄λ.
        private GCryptValue<string> cvSoundLobby;               // λ‘λΉ μ¬μ΄λ.

        /// <summary>
        /// The gravity, speed, posz and color_r to color_a columns, all read as floats.
        /// </summary>
        private GCryptValue<float> cvGravity;                   // μ€λ ₯.
        private GCryptValue<float> cvSpeed;                     // μ€λ₯Έ μλ.
        private GCryptValue<float> cvPosZ;                      // μ μ μμΉ.
        private GCryptValue<float> cvColorR;                    // λνμ μ»¬λ¬.
        private GCryptValue<float> cvColorG;                    // λνμ μ»¬λ¬.
        private GCryptValue<float> cvColorB;                    // λνμ μ»¬λ¬.
        private GCryptValue<float> cvColorA;                    // λνμ μ»¬λ¬.

        /// <summary>
        /// Because this is a plain field rather than a property, OnCallback can assign its x, y and
        /// z one at a time from rotx, roty and rotz. Through a property it would be writing to a
        /// temporary copy.
        /// </summary>
        public Vector3 vAngle;                                  // κ°λ.

        /// <summary>
        /// Held as an int. The eType property casts it to and from E_PRICE_TYPE.
        /// </summary>
        private GCryptValue<int> cvType;                        // ꡬμ νμ.
        private GCryptValue<int> cvPrice;                       // κ°κ²©.
        private GCryptValue<int> cvCash;                        // μΊμ¬λ².
        private GCryptValue<string> cvInfo;                     // μ λ³΄.
        private GCryptValue<string> cvInfoSub;                  // μ λ³΄.

        /// <summary>
        /// Read as a float from fever_scale_rate.
        /// </summary>
        private GCryptValue<float> cvFeverScaleRate;            // "νΌλ² μ λ§€μ€ν¬ λΉμ¨".
        /// <summary>
        /// Held as an int. ePassiveType casts it to LJCSVUpgrade.E_TYPE, and that cast value is
        /// also the key under which OnCallback files the character's id in m_hashPassive.
        /// </summary>
        private GCryptValue<int> cvPassiveType;                 // μΊλ¦­ν° ν¨μν λ³΄λμ€ νμ.
        private GCryptValue<int> cvLimitFloor;                  // "μ ν μΈ΅μ".

        /// <summary>
        /// Both flags come from GetItem_Bool, so how a cell text becomes true or false is decided
        /// by the base parser.
        /// </summary>
        private GCryptValue<bool> cvMagnetAllItem;              // "λͺ¨λ  μμ΄ν μμ".
        private GCryptValue<bool> cvMoveSpeedIgnore;            // "λ°λ°₯μ΄λμλ ꡬ½κΈ° μ¬λΌκ°λ μΈμλμ§".

        /// <summary>
        /// The three model_fever_* columns, read as ints.
        /// </summary>
        private GCryptValue<int>cvModelFeverNormal;             // νλ²κ·Έλ κ²½μ° λͺ¨λΈλ².
        private GCryptValue<int>cvModelFeverShield;             // νλ²κ·Έλ κ²½μ° λͺ¨λΈλ².
        private GCryptValue<int>cvModelFeverShadow;             // νλ²κ·Έλ κ²½μ° λͺ¨λΈλ².
        /// <summary>
        /// Read from shield_fx_parent. It has no _default or _fever variant.
        /// </summary>
        private GCryptValue<string> cvShieldFXParent;           // "λ°©ν¨ ν¨κ³Όμ λ Έλ¬μ£ΌκΈ°"
        /// <summary>
        /// Null until OnCallback allocates E_SEL_FX.Total entries. An S_Data that never went
        /// through OnCallback, such as the fallback returned by GetData, has no array to index.
        /// </summary>
        public S_FX[] stFX;                                     // ν¨κ³Όμ.

        /// <summary>
        /// Per-character sounds read from sound_ columns that have no mode suffix.
        /// </summary>
        private GCryptValue<string> cvSoundRunShield;           // μ°Έ μ¬μ΄λ.
        private GCryptValue<string> cvSoundRunShadow;           // κ·Έλ¦Όμ μ¬μ΄λ.
        private GCryptValue<string> cvSoundDeath;               // μ£½μ μ¬μ΄λ.
        private GCryptValue<string> cvSoundSizeUp;              // νλ μ408.
        private GCryptValue<string> cvSoundSizeDown;              // νλ μ408.
        private GCryptValue<string> cvSoundJumpStartDash;              // νλ μ408.
        private GCryptValue<string> cvSoundJumpLastDash;              // νλ μ408.
        private GCryptValue<string> cvSoundJumpRevive;          // νλ μ408.
        private GCryptValue<string> cvSoundJumpWarp;          // νλ μ408.

        /// <summary>
        /// Per-character effects read from effect_ columns that have no mode suffix.
        /// </summary>
        private GCryptValue<string> cvEffectRunShield;          // μ°Έ μ¬μ΄λ.
        private GCryptValue<string> cvEffectRunShadow;          // κ·Έλ¦Όμ μ¬μ΄λ.
        private GCryptValue<string> cvEffectStartDash;          // νλ μ408.
        private GCryptValue<string> cvEffectLastDash;           // νλ μ408.
        private GCryptValue<string> cvEffectSizeUp;             // νλ μ408.
        private GCryptValue<string> cvEffectSizeDown;             // νλ μ408.
        private GCryptValue<string> cvEffectJumpRevive;             // νλ μ408.
        private GCryptValue<string> cvEffectJumpWarp;             // νλ μ408.
        
        /// <summary>
        /// Read from the igaworks column.
        /// </summary>
        private GCryptValue<string> cvIgaworks;                 // ν¨κ³Όμ.

        /// <summary>
        /// Filled at the end of OnCallback from timing, rate and jump floor columns, starting from
        /// LJStatus.zero.
        /// </summary>
        public LJStatus status;
        /// <summary>
        /// Key of m_hashData, read from the id column. Like every property below, both accessors
        /// check the wrapper for null and create it first. Reading a field that was never set
        /// therefore returns whatever a fresh GCryptValue holds instead of throwing a null
        /// reference.
        /// </summary>
        public int  nID
        {
	        get 
	        {
                if (null == cvID)
                {
                    cvID = new GCryptValue<int>();
                }
		        return cvID.value;
	        }
	        set 
	        {
                if (null == cvID)
                {
                    cvID = new GCryptValue<int>();
                }
		        cvID.value = value; 
	        }
        }


        /// <summary>
        /// Filled from the name column.
        /// </summary>
        public string  strName
        {
            get
            {
                if (null == cvName)
                {
                    cvName = new GCryptValue<string>();
                }
                return cvName.value;
            }
            set
            {
                if (null == cvName)
                {
                    cvName = new GCryptValue<string>();
                }
                cvName.value = value;
            }
        }


        /// <summary>
        /// Filled from the prefab column.
        /// </summary>
        public string  strPrefab
        {
            get
            {
                if (null == cvPrefab)
                {
                    cvPrefab = new GCryptValue<string>();
                }
                return cvPrefab.value;
            }
            set
            {
                if (null == cvPrefab)
                {
                    cvPrefab = new GCryptValue<string>();
                }
                cvPrefab.value = value;
            }
        }


        /// <summary>
        /// Filled from the shop_sound column.
        /// </summary>
        public string  strSoundShop
        {
            get
            {
                if (null == cvSoundShop)
                {
                    cvSoundShop = new GCryptValue<string>();
                }
                return cvSoundShop.value;
            }
            set
            {
                if (null == cvSoundShop)
                {
                    cvSoundShop = new GCryptValue<string>();
                }
                cvSoundShop.value = value;
            }
        }


        /// <summary>
        /// Filled from the result_sound column.
        /// </summary>
        public string  strSoundResult
        {
            get
            {
                if (null == cvSoundResult)
                {
                    cvSoundResult = new GCryptValue<string>();
                }
                return cvSoundResult.value;
            }
            set
            {
                if (null == cvSoundResult)
                {
                    cvSoundResult = new GCryptValue<string>();
                }
                cvSoundResult.value = value;
            }
        }


        /// <summary>
        /// Filled from the lobby_sound column.
        /// </summary>
        public string  strSoundLobby
        {
            get
            {
                if (null == cvSoundLobby)
                {
                    cvSoundLobby = new GCryptValue<string>();
                }
                return cvSoundLobby.value;
            }
            set
            {
                if (null == cvSoundLobby)
                {
                    cvSoundLobby = new GCryptValue<string>();
                }
                cvSoundLobby.value = value;
            }
        }


        /// <summary>
        /// Filled from the sprite column.
        /// </summary>
        public string  strSprite
        {
            get
            {
                if (null == cvSprite)
                {
                    cvSprite = new GCryptValue<string>();
                }
                return cvSprite.value;
            }
            set
            {
                if (null == cvSprite)
                {
                    cvSprite = new GCryptValue<string>();
                }
                cvSprite.value = value;
            }
        }


        /// <summary>
        /// Filled from the uiprefab column.
        /// </summary>
        public string  strUIPrefab
        {
            get
            {
                if (null == cvUIPrefab)
                {
                    cvUIPrefab = new GCryptValue<string>();
                }
                return cvUIPrefab.value;
            }
            set
            {
                if (null == cvUIPrefab)
                {
                    cvUIPrefab = new GCryptValue<string>();
                }
                cvUIPrefab.value = value;
            }
        }


        /// <summary>
        /// Filled from the texture column.
        /// </summary>
        public string  strTexture
        {
            get
            {
                if (null == cvTexture)
                {
                    cvTexture = new GCryptValue<string>();
                }
                return cvTexture.value;
            }
            set
            {
                if (null == cvTexture)
                {
                    cvTexture = new GCryptValue<string>();
                }
                cvTexture.value = value;
            }
        }


        /// <summary>
        /// The four color properties are filled from color_r, color_g, color_b and color_a as
        /// separate floats. No Color value is built from them here.
        /// </summary>
        public float  fColorR
        {
            get
            {
                if (null == cvColorR)
                {
                    cvColorR = new GCryptValue<float>();
                }
                return cvColorR.value;
            }
            set
            {
                if (null == cvColorR)
                {
                    cvColorR = new GCryptValue<float>();
                }
                cvColorR.value = value;
            }
        }


        public float  fColorG
        {
            get
            {
                if (null == cvColorG)
                {
                    cvColorG = new GCryptValue<float>();
                }
                return cvColorG.value;
            }
            set
            {
                if (null == cvColorG)
                {
                    cvColorG = new GCryptValue<float>();
                }
                cvColorG.value = value;
            }
        }


        public float  fColorB
        {
            get
            {
                if (null == cvColorB)
                {
                    cvColorB = new GCryptValue<float>();
                }
                return cvColorB.value;
            }
            set
            {
                if (null == cvColorB)
                {
                    cvColorB = new GCryptValue<float>();
                }
                cvColorB.value = value;
            }
        }


        public float  fColorA
        {
            get
            {
                if (null == cvColorA)
                {
                    cvColorA = new GCryptValue<float>();
                }
                return cvColorA.value;
            }
            set
            {
                if (null == cvColorA)
                {
                    cvColorA = new GCryptValue<float>();
                }
                cvColorA.value = value;
            }
        }


        /// <summary>
        /// Filled from the gravity column.
        /// </summary>
        public float  fGravity
        {
	        get 
	        {
                if (null == cvGravity)
                {
                    cvGravity = new GCryptValue<float>();
                }
		        return cvGravity.value;
	        }
	        set 
	        {
                if (null == cvGravity)
                {
                    cvGravity = new GCryptValue<float>();
                }
		        cvGravity.value = value; 
	        }
        }


        /// <summary>
        /// Filled from the speed column.
        /// </summary>
        public float fSpeed
        {
            get
            {
                if (null == cvSpeed)
                {
                    cvSpeed = new GCryptValue<float>();
                }
                return cvSpeed.value;
            }
            set
            {
                if (null == cvSpeed)
                {
                    cvSpeed = new GCryptValue<float>();
                }
                cvSpeed.value = value;
            }
        }


        /// <summary>
        /// Filled from the posz column.
        /// </summary>
        public float fPosZ
        {
            get
            {
                if (null == cvPosZ)
                {
                    cvPosZ = new GCryptValue<float>();
                }
                return cvPosZ.value;
            }
            set
            {
                if (null == cvPosZ)
                {
                    cvPosZ = new GCryptValue<float>();
                }
                cvPosZ.value = value;
            }
        }


        /// <summary>
        /// The getter casts the stored int back to E_PRICE_TYPE, so an out-of-range price_type
        /// comes back as an undefined enum value, not an error.
        /// </summary>
        public E_PRICE_TYPE eType
	    {
		    get 
		    {
                if (null == cvType)
                {
                    cvType = new GCryptValue<int>();
                }
			    return (E_PRICE_TYPE)cvType.value;
		    }
		    set 
		    {
                if (null == cvType)
                {
                    cvType = new GCryptValue<int>();
                }
			    cvType.value = (int)value; 
		    }
	    }


        /// <summary>
        /// Filled from the cash column.
        /// </summary>
        public int nCash
        {
            get
            {
                if (null == cvCash)
                {
                    cvCash = new GCryptValue<int>();
                }
                return cvCash.value;
            }
            set
            {
                if (null == cvCash)
                {
                    cvCash = new GCryptValue<int>();
                }
                cvCash.value = value;
            }
        }


        /// <summary>
        /// Filled from the limit_floor column.
        /// </summary>
        public int nLimitFloor
        {
            get
            {
                if (null == cvLimitFloor)
                {
                    cvLimitFloor = new GCryptValue<int>();
                }
                return cvLimitFloor.value;
            }
            set
            {
                if (null == cvLimitFloor)
                {
                    cvLimitFloor = new GCryptValue<int>();
                }
                cvLimitFloor.value = value;
            }
        }



	    /// <summary>
	    /// Filled from the price column, alongside cash and price_type.
	    /// </summary>
	    public int nPrice
	    {
		    get 
		    {
                if (null == cvPrice)
                {
                    cvPrice = new GCryptValue<int>();
                }
			    return cvPrice.value;
		    }
		    set 
		    {
                if (null == cvPrice)
                {
                    cvPrice = new GCryptValue<int>();
                }
			    cvPrice.value = value; 
		    }
	    }


        /// <summary>
        /// Filled from the info column.
        /// </summary>
        public string strInfo
	    {
		    get 
		    {
                if (null == cvInfo)
                {
                    cvInfo = new GCryptValue<string>();
                }
			    return cvInfo.value;
		    }
		    set 
		    {
                if (null == cvInfo)
                {
                    cvInfo = new GCryptValue<string>();
                }
			    cvInfo.value = value; 
		    }
	    }


        /// <summary>
        /// Filled from the info_sub column.
        /// </summary>
        public string strInfoSub
        {
            get
            {
                if (null == cvInfoSub)
                {
                    cvInfoSub = new GCryptValue<string>();
                }
                return cvInfoSub.value;
            }
            set
            {
                if (null == cvInfoSub)
                {
                    cvInfoSub = new GCryptValue<string>();
                }
                cvInfoSub.value = value;
            }
        }


        /// <summary>
        /// Filled from the fever_scale_rate column.
        /// </summary>
        public float fFeverScaleRate
        {
            get
            {
                if (null == cvFeverScaleRate)
                {
                    cvFeverScaleRate = new GCryptValue<float>();
                }
                return cvFeverScaleRate.value;
            }
            set
            {
                if (null == cvFeverScaleRate)
                {
                    cvFeverScaleRate = new GCryptValue<float>();
                }
                cvFeverScaleRate.value = value;
            }
        }


        /// <summary>
        /// The getter casts the stored int to LJCSVUpgrade.E_TYPE. OnCallback uses this value as
        /// the m_hashPassive key, so changing it after the row is stored does not move the id to a
        /// different list.
        /// </summary>
        public LJCSVUpgrade.E_TYPE ePassiveType
        {
            get
            {
                if (null == cvPassiveType)
                {
                    cvPassiveType = new GCryptValue<int>();
                }
                return (LJCSVUpgrade.E_TYPE)cvPassiveType.value;
            }
            set
            {
                if (null == cvPassiveType)
                {
                    cvPassiveType = new GCryptValue<int>();
                }
                cvPassiveType.value = (int)value;
            }
        }


        /// <summary>
        /// Filled from the magnet_all_item column.
        /// </summary>
        public bool IsMagnetAllItem
        {
            get
            {
                if (null == cvMagnetAllItem)
                {
                    cvMagnetAllItem = new GCryptValue<bool>();
                }
                return cvMagnetAllItem.value;
            }
            set
            {
                if (null == cvMagnetAllItem)
                {
                    cvMagnetAllItem = new GCryptValue<bool>();
                }
                cvMagnetAllItem.value = value;
            }
        }


        /// <summary>
        /// Filled from the ground_move_speed_ignore column.
        /// </summary>
        public bool IsMoveSpeedIgnore
        {
            get
            {
                if (null == cvMoveSpeedIgnore)
                {
                    cvMoveSpeedIgnore = new GCryptValue<bool>();
                }
                return cvMoveSpeedIgnore.value;
            }
            set
            {
                if (null == cvMoveSpeedIgnore)
                {
                    cvMoveSpeedIgnore = new GCryptValue<bool>();
                }
                cvMoveSpeedIgnore.value = value;
            }
        }


        /// <summary>
        /// Filled from model_fever_normal. The next two properties read model_fever_shield and
        /// model_fever_shadow.
        /// </summary>
        public int  nModelFeverNormal
	    {
		    get 
		    {
                if (null == cvModelFeverNormal)
                {
                    cvModelFeverNormal = new GCryptValue<int>();
                }
			    return cvModelFeverNormal.value;
		    }
		    set 
		    {
                if (null == cvModelFeverNormal)
                {
                    cvModelFeverNormal = new GCryptValue<int>();
                }
			    cvModelFeverNormal.value = value; 
		    }
	    }


        public int nModelFeverShield
        {
            get
            {
                if (null == cvModelFeverShield)
                {
                    cvModelFeverShield = new GCryptValue<int>();
                }
                return cvModelFeverShield.value;
            }
            set
            {
                if (null == cvModelFeverShield)
                {
                    cvModelFeverShield = new GCryptValue<int>();
                }
                cvModelFeverShield.value = value;
            }
        }


        public int nModelFeverShadow
        {
            get
            {
                if (null == cvModelFeverShadow)
                {
                    cvModelFeverShadow = new GCryptValue<int>();
                }
                return cvModelFeverShadow.value;
            }
            set
            {
                if (null == cvModelFeverShadow)
                {
                    cvModelFeverShadow = new GCryptValue<int>();
                }
                cvModelFeverShadow.value = value;
            }
        }


        /// <summary>
        /// Filled from shield_fx_parent.
        /// </summary>
        public string strShieldFXParent
        {
            get
            {
                if (null == cvShieldFXParent)
                {
                    cvShieldFXParent = new GCryptValue<string>();
                }
                return cvShieldFXParent.value;
            }
            set
            {
                if (null == cvShieldFXParent)
                {
                    cvShieldFXParent = new GCryptValue<string>();
                }
                cvShieldFXParent.value = value;
            }
        }


	    /// <summary>
	    /// Filled from sound_run_shield.
	    /// </summary>
	    public string  strSoundRunShield
	    {
		    get 
		    {
                if (null == cvSoundRunShield)
                {
                    cvSoundRunShield = new GCryptValue<string>();
                }
			    return cvSoundRunShield.value;
		    }
		    set 
		    {
                if (null == cvSoundRunShield)
                {
                    cvSoundRunShield = new GCryptValue<string>();
                }
			    cvSoundRunShield.value = value; 
		    }
	    }


        /// <summary>
        /// Filled from sound_run_shadow.
        /// </summary>
        public string strSoundRunShadow
        {
            get
            {
                if (null == cvSoundRunShadow)
                {
                    cvSoundRunShadow = new GCryptValue<string>();
                }
                return cvSoundRunShadow.value;
            }
            set
            {
                if (null == cvSoundRunShadow)
                {
                    cvSoundRunShadow = new GCryptValue<string>();
                }
                cvSoundRunShadow.value = value;
            }
        }


        /// <summary>
        /// Filled from sound_death.
        /// </summary>
        public string  strSoundDeath
	    {
		    get 
		    {
                if (null == cvSoundDeath)
                {
                    cvSoundDeath = new GCryptValue<string>();
                }
			    return cvSoundDeath.value;
		    }
		    set 
		    {
                if (null == cvSoundDeath)
                {
                    cvSoundDeath = new GCryptValue<string>();
                }
			    cvSoundDeath.value = value; 
		    }
	    }


        /// <summary>
        /// Filled from sound_size_up.
        /// </summary>
        public string strSoundSizeUp
        {
            get
            {
                if (null == cvSoundSizeUp)
                {
                    cvSoundSizeUp = new GCryptValue<string>();
                }
                return cvSoundSizeUp.value;
            }
            set
            {
                if (null == cvSoundSizeUp)
                {
                    cvSoundSizeUp = new GCryptValue<string>();
                }
                cvSoundSizeUp.value = value;
            }
        }


        /// <summary>
        /// Filled from sound_size_down.
        /// </summary>
        public string strSoundSizeDown
        {
            get
            {
                if (null == cvSoundSizeDown)
                {
                    cvSoundSizeDown = new GCryptValue<string>();
                }
                return cvSoundSizeDown.value;
            }
            set
            {
                if (null == cvSoundSizeDown)
                {
                    cvSoundSizeDown = new GCryptValue<string>();
                }
                cvSoundSizeDown.value = value;
            }
        }


        /// <summary>
        /// Filled from sound_jump_start_dash. The matching effect column drops the jump_ part.
        /// </summary>
        public string strSoundJumpStartDash
        {
            get
            {
                if (null == cvSoundJumpStartDash)
                {
                    cvSoundJumpStartDash = new GCryptValue<string>();
                }
                return cvSoundJumpStartDash.value;
            }
            set
            {
                if (null == cvSoundJumpStartDash)
                {
                    cvSoundJumpStartDash = new GCryptValue<string>();
                }
                cvSoundJumpStartDash.value = value;
            }
        }


        /// <summary>
        /// Filled from sound_jump_last_dash. The matching effect column is effect_last_dash.
        /// </summary>
        public string strSoundJumpLastDash
        {
            get
            {
                if (null == cvSoundJumpLastDash)
                {
                    cvSoundJumpLastDash = new GCryptValue<string>();
                }
                return cvSoundJumpLastDash.value;
            }
            set
            {
                if (null == cvSoundJumpLastDash)
                {
                    cvSoundJumpLastDash = new GCryptValue<string>();
                }
                cvSoundJumpLastDash.value = value;
            }
        }


        /// <summary>
        /// Filled from sound_jump_revive.
        /// </summary>
        public string strSoundJumpRevive
        {
            get
            {
                if (null == cvSoundJumpRevive)
                {
                    cvSoundJumpRevive = new GCryptValue<string>();
                }
                return cvSoundJumpRevive.value;
            }
            set
            {
                if (null == cvSoundJumpRevive)
                {
                    cvSoundJumpRevive = new GCryptValue<string>();
                }
                cvSoundJumpRevive.value = value;
            }
        }


        /// <summary>
        /// Filled from sound_jump_warp.
        /// </summary>
        public string strSoundJumpWarp
        {
            get
            {
                if (null == cvSoundJumpWarp)
                {
                    cvSoundJumpWarp = new GCryptValue<string>();
                }
                return cvSoundJumpWarp.value;
            }
            set
            {
                if (null == cvSoundJumpWarp)
                {
                    cvSoundJumpWarp = new GCryptValue<string>();
                }
                cvSoundJumpWarp.value = value;
            }
        }


        /// <summary>
        /// Filled from effect_run_shield.
        /// </summary>
        public string strEffectRunShield
        {
            get
            {
                if (null == cvEffectRunShield)
                {
                    cvEffectRunShield = new GCryptValue<string>();
                }
                return cvEffectRunShield.value;
            }
            set
            {
                if (null == cvEffectRunShield)
                {
                    cvEffectRunShield = new GCryptValue<string>();
                }
                cvEffectRunShield.value = value;
            }
        }


        /// <summary>
        /// Filled from effect_run_shadow.
        /// </summary>
        public string strEffectRunShadow
        {
            get
            {
                if (null == cvEffectRunShadow)
                {
                    cvEffectRunShadow = new GCryptValue<string>();
                }
                return cvEffectRunShadow.value;
            }
            set
            {
                if (null == cvEffectRunShadow)
                {
                    cvEffectRunShadow = new GCryptValue<string>();
                }
                cvEffectRunShadow.value = value;
            }
        }


        /// <summary>
        /// Filled from effect_start_dash.
        /// </summary>
        public string strEffectStartDash
        {
            get
            {
                if (null == cvEffectStartDash)
                {
                    cvEffectStartDash = new GCryptValue<string>();
                }
                return cvEffectStartDash.value;
            }
            set
            {
                if (null == cvEffectStartDash)
                {
                    cvEffectStartDash = new GCryptValue<string>();
                }
                cvEffectStartDash.value = value;
            }
        }


        /// <summary>
        /// Filled from effect_last_dash.
        /// </summary>
        public string strEffectLastDash
        {
            get
            {
                if (null == cvEffectLastDash)
                {
                    cvEffectLastDash = new GCryptValue<string>();
                }
                return cvEffectLastDash.value;
            }
            set
            {
                if (null == cvEffectLastDash)
                {
                    cvEffectLastDash = new GCryptValue<string>();
                }
                cvEffectLastDash.value = value;
            }
        }


        /// <summary>
        /// Filled from effect_size_up.
        /// </summary>
        public string strEffectSizeUp
        {
            get
            {
                if (null == cvEffectSizeUp)
                {
                    cvEffectSizeUp = new GCryptValue<string>();
                }
                return cvEffectSizeUp.value;
            }
            set
            {
                if (null == cvEffectSizeUp)
                {
                    cvEffectSizeUp = new GCryptValue<string>();
                }
                cvEffectSizeUp.value = value;
            }
        }


        /// <summary>
        /// Filled from effect_size_down.
        /// </summary>
        public string strEffectSizeDown
        {
            get
            {
                if (null == cvEffectSizeDown)
                {
                    cvEffectSizeDown = new GCryptValue<string>();
                }
                return cvEffectSizeDown.value;
            }
            set
            {
                if (null == cvEffectSizeDown)
                {
                    cvEffectSizeDown = new GCryptValue<string>();
                }
                cvEffectSizeDown.value = value;
            }
        }


        /// <summary>
        /// Filled from effect_jump_revive.
        /// </summary>
        public string strEffectJumpRevive
        {
            get
            {
                if (null == cvEffectJumpRevive)
                {
                    cvEffectJumpRevive = new GCryptValue<string>();
                }
                return cvEffectJumpRevive.value;
            }
            set
            {
                if (null == cvEffectJumpRevive)
                {
                    cvEffectJumpRevive = new GCryptValue<string>();
                }
                cvEffectJumpRevive.value = value;
            }
        }


        /// <summary>
        /// Filled from effect_jump_warp.
        /// </summary>
        public string strEffectJumpWarp
        {
            get
            {
                if (null == cvEffectJumpWarp)
                {
                    cvEffectJumpWarp = new GCryptValue<string>();
                }
                return cvEffectJumpWarp.value;
            }
            set
            {
                if (null == cvEffectJumpWarp)
                {
                    cvEffectJumpWarp = new GCryptValue<string>();
                }
                cvEffectJumpWarp.value = value;
            }
        }


        /// <summary>
        /// Filled from the igaworks column.
        /// </summary>
        public string strIgaworks
	    {
		    get 
		    {
                if (null == cvIgaworks)
                {
                    cvIgaworks = new GCryptValue<string>();
                }
			    return cvIgaworks.value;
		    }
		    set 
		    {
                if (null == cvIgaworks)
                {
                    cvIgaworks = new GCryptValue<string>();
                }
			    cvIgaworks.value = value; 
		    }
	    }
    };
    #endregion


    const int MAXLEVEL      = 5;					            // μ΅λ StatusLevel μΤκΈ°ν.
    /// <summary>
    /// Maps character id to its parsed row. Only OnCallback adds entries, and hashData exposes this
    /// same object.
    /// </summary>
    private Dictionary<int, S_Data> m_hashData;                         // λ°μ΄ν° myhash.
    /// <summary>
    /// Maps passive type to the ids of every character with that type, in the order their rows
    /// reached OnCallback.
    /// </summary>
    private Dictionary<LJCSVUpgrade.E_TYPE, List<int> > m_hashPassive;  // ν¨μν  myhash.


    /// <summary>
    /// Returns the live dictionary, not a copy, so entries a caller adds or removes are seen by
    /// GetData too.
    /// </summary>
    public Dictionary<int, S_Data> hashData
    {
        get { return m_hashData; }
    }


    /// <summary>
    /// Both maps are created before SetCallback so that OnCallback always has somewhere to add to.
    /// </summary>
    public LJCSVCharacter()
    {
        m_hashData      = new Dictionary<int, S_Data>();
        m_hashPassive   = new Dictionary<LJCSVUpgrade.E_TYPE, List<int> >();
        SetCallback(OnCallback);
    }


    /// <summary>
    /// The finalizer runs Release, which calls base.Release and then clears both maps.
    /// </summary>
    ~LJCSVCharacter()
    {
        Release();
    }


    /// <summary>
    /// Empties both lookups after the base release. The dictionaries stay allocated, so OnCallback
    /// can fill them again without the object being rebuilt.
    /// </summary>
    public override void Release()
    {
        base.Release();

        m_hashData.Clear();
        m_hashPassive.Clear();
    }


    /// <summary>
    /// Builds one S_Data from a row keyed by column name, stores it under its id, and records that
    /// id under its passive type. What the GetItem_* helpers return for a missing or malformed cell
    /// is decided in GCSVParser.
    /// </summary>
    public void OnCallback(Dictionary<string,string> hashValue)
    {
		// sData is a local struct. The property setters and the in-place writes to vAngle, stFX
		// and status all change this one value, and Add stores it only after every field is set.
		S_Data sData        = new S_Data();
        sData.nID           = GetItem_Int(hashValue, "id");
        sData.strName       = GetItem_Str(hashValue, "name");
        sData.strSprite     = GetItem_Str(hashValue, "sprite");
        sData.strPrefab     = GetItem_Str(hashValue, "prefab");
        sData.strUIPrefab   = GetItem_Str(hashValue, "uiprefab");
        // The three sound columns use the form shop_sound, result_sound and lobby_sound, not the
        // sound_ prefix used by the later blocks.
        sData.strSoundShop  = GetItem_Str(hashValue, "shop_sound");     // μ¨ λΌλ¬ νκ· μλΆμ‘.
        sData.strSoundResult= GetItem_Str(hashValue, "result_sound");   // μ¨ λΌλ¬ νκ· μλΆμ‘.
        sData.strSoundLobby = GetItem_Str(hashValue, "lobby_sound");    // μ¨ λΌλ¬ νκ· μλΆμ‘.
        sData.strTexture    = GetItem_Str(hashValue, "texture");
        // Physics and placement values, all read as floats.
        sData.fGravity      = GetItem_Float(hashValue, "gravity");
        sData.fSpeed        = GetItem_Float(hashValue, "speed");
        sData.fPosZ         = GetItem_Float(hashValue, "posz");
        // Each component is read from its own column, so rotx, roty and rotz end up as x, y and z
        // of vAngle.
        sData.vAngle.x      = GetItem_Float(hashValue, "rotx");
        sData.vAngle.y      = GetItem_Float(hashValue, "roty");
        sData.vAngle.z      = GetItem_Float(hashValue, "rotz");
        // Each color channel is read as a separate float column.
        sData.fColorR       = GetItem_Float(hashValue, "color_r");
        sData.fColorG       = GetItem_Float(hashValue, "color_g");
        sData.fColorB       = GetItem_Float(hashValue, "color_b");
        sData.fColorA       = GetItem_Float(hashValue, "color_a");
        // price_type is read as an int and cast, so any number is accepted, not only 1 to 4.
        sData.eType         = (E_PRICE_TYPE)GetItem_Int(hashValue, "price_type");
        sData.nLimitFloor   = GetItem_Int(hashValue, "limit_floor");
        sData.nCash         = GetItem_Int(hashValue, "cash");
        sData.nPrice        = GetItem_Int(hashValue, "price");
        // info and info_sub are read as plain strings.
        sData.strInfo       = GetItem_Str(hashValue, "info");
        sData.strInfoSub    = GetItem_Str(hashValue, "info_sub");
        sData.fFeverScaleRate= GetItem_Float(hashValue, "fever_scale_rate");     // νλ²μ€μΌμΌ λΉμ¨.
        // The passive type read here also decides which m_hashPassive list gets this id at the end
        // of the method.
        sData.ePassiveType  = (LJCSVUpgrade.E_TYPE)GetItem_Int(hashValue, "passive_type");     // ν¨μν λ³΄λμ€ νμ.
        // Both flags are read with GetItem_Bool.
        sData.IsMagnetAllItem = GetItem_Bool(hashValue, "magnet_all_item");     // λͺ¨λ  μμ΄ν μμ κΈ° λ3.
        sData.IsMoveSpeedIgnore = GetItem_Bool(hashValue, "ground_move_speed_ignore"); // λ°λ°₯κ· ꡬ½κΈ° 무μ΄λμλ 첫λ²μ¬ λΆν°λ€μ΄κ°λ μΈμλμ§.
        // The three model numbers are read as ints.
        sData.nModelFeverNormal = GetItem_Int(hashValue, "model_fever_normal");         // λͺ¨λΈλ²μ.
        sData.nModelFeverShield = GetItem_Int(hashValue, "model_fever_shield");         // λͺ¨λΈλ²μ.
        sData.nModelFeverShadow = GetItem_Int(hashValue, "model_fever_shadow");         // λͺ¨λΈλ²μ.
        // The shield effect parent comes from a single column with no mode suffix.
        sData.strShieldFXParent = GetItem_Str(hashValue, "shield_fx_parent");           // λ°©ν¨ ν¨κ³Όμ λ£¨νΈλ Έλ¬μ£Όκ·.

        // Column names are built as prefix + stem + suffix. For example, "effect_" + "run" +
        // "_default" gives effect_run_default, and the Fever block below gives effect_run_fever.
        string sPF  = "effect_";
        string sPF1 = "_default";
        string sPF2 = "_fever";
        // The array must exist before the indexed writes below. Its length is E_SEL_FX.Total,
        // which is 2.
        sData.stFX   = new S_FX[(int)E_SEL_FX.Total];
        sData.stFX[(int)E_SEL_FX.Normal].strEffectRun       = GetItem_Str(hashValue, sPF + "run"            + sPF1);       // νλ μ0219.
        sData.stFX[(int)E_SEL_FX.Normal].strEffectJumpNormal= GetItem_Str(hashValue, sPF + "jump_normal"    + sPF1);       // νλ μ0219.
        sData.stFX[(int)E_SEL_FX.Normal].strEffectJumpSP    = GetItem_Str(hashValue, sPF + "jump_sp"        + sPF1);       // νλ μ0219.
        sData.stFX[(int)E_SEL_FX.Normal].strEffectJumpMega  = GetItem_Str(hashValue, sPF + "jump_mega"      + sPF1);       // νλ μ0219.
        sData.stFX[(int)E_SEL_FX.Normal].strEffectJumpTurn  = GetItem_Str(hashValue, sPF + "jump_turn"      + sPF1);        // νλ μ0219.

        // The prefix switches to sound_, so this block reads keys such as
        // sound_jump_normal_default and sound_landing_default. The blocks share sPF, so it must be
        // reset before each block.
        sPF = "sound_";
        sData.stFX[(int)E_SEL_FX.Normal].strSoundJumpNormal = GetItem_Str(hashValue, sPF + "jump_normal"    + sPF1);      // μ¬μ΄λ.
        // The sound uses the stem jump_super where the matching effect key used jump_sp.
        sData.stFX[(int)E_SEL_FX.Normal].strSoundJumpSuper  = GetItem_Str(hashValue, sPF + "jump_super"     + sPF1);       // μ¬μ΄λ.
        sData.stFX[(int)E_SEL_FX.Normal].strSoundJumpMega   = GetItem_Str(hashValue, sPF + "jump_mega"      + sPF1);       // μ¬μ΄λ.
        sData.stFX[(int)E_SEL_FX.Normal].strSoundJumpTurn   = GetItem_Str(hashValue, sPF + "jump_turn"      + sPF1);       // μ¬μ΄λ.
        sData.stFX[(int)E_SEL_FX.Normal].strSoundRun        = GetItem_Str(hashValue, sPF + "run"            + sPF1);       // μ¬μ΄λ.
        sData.stFX[(int)E_SEL_FX.Normal].strSoundLanding    = GetItem_Str(hashValue, sPF + "landing"        + sPF1);       // μ¬μ΄λ.

        // Back to effect_, now with the _fever suffix. This fills slot 1 from keys such as
        // effect_jump_turn_fever.
        sPF = "effect_";
        sData.stFX[(int)E_SEL_FX.Fever].strEffectRun        = GetItem_Str(hashValue, sPF + "run"            + sPF2);       // νλ μ0219.
        sData.stFX[(int)E_SEL_FX.Fever].strEffectJumpNormal = GetItem_Str(hashValue, sPF + "jump_normal"    + sPF2);       // νλ μ0219.
        sData.stFX[(int)E_SEL_FX.Fever].strEffectJumpSP     = GetItem_Str(hashValue, sPF + "jump_sp"        + sPF2);       // νλ μ0219.
        sData.stFX[(int)E_SEL_FX.Fever].strEffectJumpMega   = GetItem_Str(hashValue, sPF + "jump_mega" + sPF2);     // νλ μ0219.
        sData.stFX[(int)E_SEL_FX.Fever].strEffectJumpTurn   = GetItem_Str(hashValue, sPF + "jump_turn"      + sPF2);       // λνΈλΌμ ν¨κ³Όμ.

        // Fever sounds come from keys such as sound_run_fever and sound_landing_fever.
        sPF = "sound_";
        sData.stFX[(int)E_SEL_FX.Fever].strSoundJumpNormal  = GetItem_Str(hashValue, sPF + "jump_normal"    + sPF2);       // μ¬μ΄λ.
        sData.stFX[(int)E_SEL_FX.Fever].strSoundJumpSuper   = GetItem_Str(hashValue, sPF + "jump_super"     + sPF2);       // μ¬μ΄λ.
        sData.stFX[(int)E_SEL_FX.Fever].strSoundJumpMega    = GetItem_Str(hashValue, sPF + "jump_mega"      + sPF2);       // μ¬μ΄λ.
        sData.stFX[(int)E_SEL_FX.Fever].strSoundJumpTurn    = GetItem_Str(hashValue, sPF + "jump_turn"      + sPF2);       // μ¬μ΄λ.
        sData.stFX[(int)E_SEL_FX.Fever].strSoundRun         = GetItem_Str(hashValue, sPF + "run"            + sPF2);       // μ¬μ΄λ.
        sData.stFX[(int)E_SEL_FX.Fever].strSoundLanding     = GetItem_Str(hashValue, sPF + "landing"        + sPF2);       // μ¬μ΄λ.

        // λ°©ν¨μ λ§ μ¬μ€μλ κ².
        sPF = "sound_";
        // These keys carry no _default or _fever suffix, so there is one value per character. sPF
        // is sound_ here, giving keys such as sound_run_shield.
        sData.strSoundRunShield = GetItem_Str(hashValue, sPF + "run_shield");       // μ¬μ΄λ.
        sData.strSoundRunShadow = GetItem_Str(hashValue, sPF + "run_shadow");       // μ¬μ΄λ.
        sData.strSoundDeath     = GetItem_Str(hashValue, sPF + "death");            // μ¬μ΄λ.
        sData.strSoundSizeUp = GetItem_Str(hashValue, sPF + "size_up");            // μ¬μ΄λ.
        sData.strSoundSizeDown = GetItem_Str(hashValue, sPF + "size_down");            // μ¬μ΄λ.
        // The dash sound keys use jump_start_dash and jump_last_dash, while the effect keys below
        // use start_dash and last_dash.
        sData.strSoundJumpStartDash = GetItem_Str(hashValue, sPF + "jump_start_dash");            // μ¬μ΄λ.
        sData.strSoundJumpLastDash = GetItem_Str(hashValue, sPF + "jump_last_dash");            // μ¬μ΄λ.
        sData.strSoundJumpRevive = GetItem_Str(hashValue, sPF + "jump_revive");            // μ¬μ΄λ.
        sData.strSoundJumpWarp = GetItem_Str(hashValue, sPF + "jump_warp");            // μ¬μ΄λ.
        // Switching back to effect_ gives keys such as effect_size_up and effect_jump_warp.
        sPF = "effect_";
        sData.strEffectRunShield= GetItem_Str(hashValue, sPF + "run_shield");          // ν¨κ³Όμ.
        sData.strEffectRunShadow= GetItem_Str(hashValue, sPF + "run_shadow");          // ν¨κ³Όμ.
        sData.strEffectStartDash= GetItem_Str(hashValue, sPF + "start_dash");          // ν¨κ³Όμ.
        sData.strEffectLastDash= GetItem_Str(hashValue, sPF + "last_dash");          // ν¨κ³Όμ.
        sData.strEffectSizeUp= GetItem_Str(hashValue, sPF + "size_up");          // ν¨κ³Όμ.
        sData.strEffectSizeDown= GetItem_Str(hashValue, sPF + "size_down");          // ν¨κ³Όμ.
        sData.strEffectJumpRevive= GetItem_Str(hashValue, sPF + "jump_revive");          // ν¨κ³Όμ.
        sData.strEffectJumpWarp= GetItem_Str(hashValue, sPF + "jump_warp");          // ν¨κ³Όμ.

        // Read from the igaworks column.
        sData.strIgaworks		= GetItem_Str(hashValue, "igaworks");			// μ΄κ°μνμ¬ ν¨κ³Όμ.
        // Starting from LJStatus.zero means any status field not read below keeps whatever that
        // baseline holds.
        sData.status            = LJStatus.zero;
        // Item and mode timings and reward rates are read as floats.
        sData.status.magnetTime = GetItem_Float(hashValue, "magnet_time");      // μμ΄ν μμ κΈ° μκ°.
        sData.status.superStarRate= GetItem_Float(hashValue, "super_star_rate"); // μ€νμ§κΈμ΄λ‘λ¬.
        sData.status.giantTime  = GetItem_Float(hashValue, "giant_time");       // κ±°μΈ μκ° κΈΈμ΄.
        sData.status.shadowTime = GetItem_Float(hashValue, "shadow_time");       // κ·Έλ¦Όμ λͺ¨λ μκ°.
        sData.status.shieldTime = GetItem_Float(hashValue, "shield_time");      // νΈλΌμ° μκ°.
        sData.status.changeItemTime= GetItem_Float(hashValue, "changeitem_time");      // λ°λ°₯μλ¦¬ μκ° μμ λλ‘¬.
        sData.status.scoreRate  = GetItem_Float(hashValue, "score_rate");       // μ€μ½μ΄λ‘λ¬.
        sData.status.goldRate   = GetItem_Float(hashValue, "gold_rate");        // κ³¨λλ‘λ¬(μμ΄ν κ³¨λκ³±).
        sData.status.expRate    = GetItem_Float(hashValue, "exp_rate");         // EXP λ‘λ¬ %%΄λΌμμ($97μ¬μ©) λν.

        // spring_time and the three jump floor columns are read as ints, unlike the float timing
        // and rate columns above.
        sData.status.springTime    = GetItem_Int(hashValue, "spring_time");         // νκ³ κ°μνκ³ κ°μ.

        sData.status.jumpNormalFloor= GetItem_Int(hashValue, "jump_normal_floor");         // μ ν λ²μ μΈ΅μ .
        sData.status.jumpSuperFloor= GetItem_Int(hashValue, "jump_super_floor");         // μ ν λ²μ μΈ΅μ .
        sData.status.jumpMegaFloor  = GetItem_Int(hashValue, "jump_mega_floor");         // μ ν λ²μ μΈ΅μ .
		// Dictionary.Add throws ArgumentException if the id is already present. A repeated id
		// therefore stops this row here, and its passive link below is never added.
		m_hashData.Add(sData.nID, sData);


        // ν¨μν Mapμ μ¬κΈ°μ μ±μ_. ( ν¨μνκ° μμ λ μΊλ¦­ν°μλ μμ ) 
        List<int> listLink = null;
        // The first id seen for a passive type creates its list, and later ids of that type append
        // to the same list. Every stored row is linked, whatever its passive type value.
        if (!m_hashPassive.TryGetValue(sData.ePassiveType, out listLink))
        {
            listLink = new List<int>();
            m_hashPassive.Add(sData.ePassiveType, listLink);
        }
        // For example, if rows with ids 3 and 7 share a passive type, that type's list becomes [3,
        // 7].
        listLink.Add(sData.nID); 
    }


    /// <summary>
    /// Looks up a row by id. A missing id yields a default S_Data whose wrappers and stFX are null.
    /// Its properties then return fresh wrapper values, but indexing stFX throws.
    /// </summary>
    public S_Data GetData(int nID)
    {
        S_Data sData;
        if (m_hashData.TryGetValue(nID, out sData))
        {
            return sData;
        }

        return new S_Data();
    }


    /// <summary>
    /// Returns the stored list itself, so a caller that changes it changes the map. Null means no
    /// stored row had that passive type.
    /// </summary>
    public List<int> GetDataPassiveID(LJCSVUpgrade.E_TYPE eType)
    {
        List<int> listLink = null;
        if (m_hashPassive.TryGetValue(eType, out listLink))
        {
            return listLink;
        }

        return null;
    }
}
