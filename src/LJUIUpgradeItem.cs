/*
 * One shop card for a single upgrade type, which must be set in type before the card is shown.
 * Each refresh looks up the upgrade table row for that type at the user's current level. Show
 * fills the texts and icons, and Update calls _UpdateButton every frame, so lock state and
 * affordability follow changes to currency or floor made elsewhere. OnClickUpgrade charges the
 * price, raises the level, shows the completion popup and refreshes the card.
 */
using UnityEngine;

public class LJUIUpgradeItem : GUIBase
{
	public const int MAX_LEVEL = 6;
	public UISprite spriteUpgrade;
	public UILabel labelName;
	public UILabel labelInfo;
	public UILabel labelPrice;
	public BoxCollider boxCollider;
    public UIButton btnBuy;
	public UISprite spritePrice;
	/// <summary>
	/// Gauge pieces, one per level step; the first upgradeLevel entries are active.
	/// </summary>
	public GameObject[] arrGoGage;
	public GameObject goUpgrade;
	public GameObject goMax;
	public UILabel labelLimit;
    public GameObject goLimit;

    public LJCSVUpgrade.E_TYPE type { get; set; }

	public override void Show(bool IsShow, GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if (IsShow)
		{
			LJCSVUpgrade.S_Data data = GSingleton<LJCSVManager>.Inst.upgrade.GetData(this.type, GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(this.type));
			this.labelName.text = Localization.Get(data.strName);
			this.labelInfo.text = Localization.Get(data.strInfo);
			this.spriteUpgrade.spriteName = data.strSprite;
			if (LJCSVUpgrade.E_PRICETYPE.Gold == data.ePriceType)
			{
				this.spritePrice.spriteName = "ic_gold";
			}
			else
			{
				if (LJCSVUpgrade.E_PRICETYPE.Cash == data.ePriceType)
				{
					this.spritePrice.spriteName = "ic_gold";
				}
			}
			this._UpdateLevel();
			this._UpdateButton();
		}
	}
	private void Update()
	{
		this._UpdateButton();
	}

    public void OnClickUpgrade()
    {
        LJCSVUpgrade.S_Data data = GSingleton<LJCSVManager>.Inst.upgrade.GetData(type, GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(type));
        // Example: level 6 with a table maximum of 6 gives 7 > 6, so the click returns without
        // charging.
        if (GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(data.eType) + 1 > GSingleton<LJCSVManager>.Inst.upgrade.GetMaxLevel(data.eType))
        {
            return;
        }
        // The click path does not check the balance; it relies on _UpdateButton having disabled
        // the collider when funds are short.
        if (LJCSVUpgrade.E_PRICETYPE.Cash == data.ePriceType)
        {
            GSingletonMono<LJUserManager>.Inst.userInfo.nCash -= data.nCash;
        }
        else
        {
            GSingletonMono<LJUserManager>.Inst.userInfo.nGold -= data.nGold;
        }
        GSingletonMono<LJUserManager>.Inst.UpgradeLevel(data.eType);
        // The level is re-read after UpgradeLevel, so the popup shows the new level.
        GSingletonMono<GUIManager>.Inst.Get<LJUIUpgradeComplete>().ShowUpgrade(data.strName, GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(this.type).ToString());
        GSingletonMono<GIgawManager>.Inst.retention(data.strIGAWorks);

        // The level has changed, so refreshing picks up the next table row for gauge, price and
        // button.
        _UpdateLevel();
        _UpdateButton();
    }

	private void _UpdateLevel()
	{
		LJCSVUpgrade.S_Data data = GSingleton<LJCSVManager>.Inst.upgrade.GetData(this.type, GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(this.type));
		int upgradeLevel = GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(data.eType);
		// Example: level 3 with six gauge objects turns on indices 0 to 2 and turns off 3 to 5.
		for (int i = 0; i < this.arrGoGage.Length; i++)
		{
			if (i < upgradeLevel)
			{
				this.arrGoGage[i].SetActive(true);
			}
			else
			{
				this.arrGoGage[i].SetActive(false);
			}
		}
        // A price type other than Gold or Cash leaves the price label as it was.
        switch (data.ePriceType)
        {
            case LJCSVUpgrade.E_PRICETYPE.Gold:
	            this.labelPrice.text = data.nGold.ToString("N0");
                break;
            case LJCSVUpgrade.E_PRICETYPE.Cash:
	            this.labelPrice.text = data.nCash.ToString("N0");
                break;
        }
		this.labelInfo.text = Localization.Get(data.strInfo);
	}
	private void _UpdateButton()
    {
        LJCSVUpgrade.S_Data data = GSingleton<LJCSVManager>.Inst.upgrade.GetData(this.type, GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(this.type));
        // While the user's floor is below the row's nLimitFloor, the card shows a locked state
        // with the required floor and a box icon. No affordability check runs in that branch.
        if(data.nLimitFloor > GSingletonMono<LJUserManager>.Inst.totalScore.nFloor)
        {
            goLimit.SetActive(true);
            goUpgrade.SetActive(false);
            goMax.SetActive(false);
            labelLimit.text = string.Format(Localization.Get("unlock_desc"), data.nLimitFloor);
            spriteUpgrade.spriteName = "ic_random_box";
        }
        else
        {
            goLimit.SetActive(false);
            spriteUpgrade.spriteName = data.strSprite;
            // At level 6 or above the max marker replaces the upgrade group, but the price check
            // below still sets the collider.
            if(6 <= GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(this.type))
            {
                goUpgrade.SetActive(false);
                goMax.SetActive(true);
            }
            else
            {
                goUpgrade.SetActive(true);
                goMax.SetActive(false);
            }
            switch(data.ePriceType)
            {
                case LJCSVUpgrade.E_PRICETYPE.Gold:
                    // The comparison is strict, so a balance equal to the price enables the
                    // button.
                    if(GSingletonMono<LJUserManager>.Inst.userInfo.nGold < data.nGold)
                    {
                        this.boxCollider.enabled = false;
                        this.btnBuy.SetState(UIButtonColor.State.Disabled, true);
                    }
                    else
                    {
                        this.boxCollider.enabled = true;
                        this.btnBuy.SetState(UIButtonColor.State.Normal, true);
                    }
                    break;

                case LJCSVUpgrade.E_PRICETYPE.Cash:
                    if(GSingletonMono<LJUserManager>.Inst.userInfo.nCash < data.nCash)
                    {
                        this.boxCollider.enabled = false;
                        this.btnBuy.SetState(UIButtonColor.State.Disabled, true);
                    }
                    else
                    {
                        this.boxCollider.enabled = true;
                        this.btnBuy.SetState(UIButtonColor.State.Normal, true);
                    }
                    break;
            }
        }
	}
}
