/*
 * Title screen panel that animates a loading label while shown and runs a nickname box whose OK
 * button is enabled only for non-empty input. Showing starts a repeating timer, hiding cancels it,
 * and the OK click just closes the nickname box.
 */
using UnityEngine;

public class LJUITitle : GUIBase
{
	public GameObject goSetNickName;
	public UIButton buttonOk;
	public UIInput inputText;
	public UILabel labelText;
	public UILabel uiLabelLoading;
	private int m_nCount;

	private void Update()
	{
		if (!this.goSetNickName.activeSelf)
		{
			return;
		}
		// An empty name disables the OK button every frame.
		if (0 >= this.inputText.value.Length)
		{
			this.buttonOk.state = UIButtonColor.State.Disabled;
			this.buttonOk.enabled = false;
		}
		else
		{
			string text = this.inputText.value;
			// UTF-16 uses two bytes per char, so a ninth char gives 18 bytes and the last char is
			// dropped, keeping 8.
			if (16 < System.Text.Encoding.Unicode.GetBytes(text).Length)
			{
				string textShort = string.Empty;
				for (int i = 0; i < text.Length - 1; i++)
				{
					textShort += text[i].ToString();
				}
				this.inputText.value = textShort;
			}
			this.buttonOk.state = UIButtonColor.State.Normal;
			this.buttonOk.enabled = true;
		}
	}

    public override void Show(bool IsShow, GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);
        if(IsShow)
        {
            m_nCount = 0;
            InvokeRepeating("OnNowLoading", 0.5f, 0.5f);
        }
        else
        {
            CancelInvoke();
        }
    }

	public void OnClickOk()
	{
		this.goSetNickName.SetActive(false);
	}
	private void OnNowLoading()
	{
		string text = Localization.Get("loading");
		this.m_nCount++;
		// Dot count cycles 0 to 3: count 5 gives 5 % 4 = 1 dot.
		for (int i = 0, j = m_nCount % 4; i < j; i++)
		{
			text += ".";
		}
		this.uiLabelLoading.text = text;
	}
}
