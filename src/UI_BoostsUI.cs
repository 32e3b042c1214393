using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boosts screen: each boost prop with its level and the price of its next level, bought with
/// the player's gold. Slot i of the texts and buttons belongs to boostsProps[i].
/// </summary>
public class UI_BoostsUI : Cyvotor_ComponentSingletonObject<UI_BoostsUI>
{
    public delegate void OnClose();

    public Run_Props[] boostsProps;
    public Text[] nameTexts;
    public Text[] levelTexts;
    public Text[] priceTexts;
    public GUI_Button[] levelUpButtons;
    public Text playerGoldText;
    public GUI_Button closeButton;

    private OnClose onClose;

    public void Show(OnClose onClose)
    {
        this.onClose = onClose;
        gameObject.SetActive(true);

        closeButton.SetNewListener(closeButton_OnClick);
        for (int i = 0; i < boostsProps.Length; i++)
        {
            boostsProps[i].Load();
            levelUpButtons[i].SetNewListener(levelUpButton_OnClick);
        }
        ShowLevels();
    }

    private void ShowLevels()
    {
        for (int i = 0; i < boostsProps.Length; i++)
        {
            nameTexts[i].text = boostsProps[i].propsName;
            levelTexts[i].text = boostsProps[i].propsLevel.ToString();
            priceTexts[i].text = boostsProps[i].LevelUpPriceString();
        }
        playerGoldText.text = PlayerDataManger.inter.gold.ToString();
    }

    private void levelUpButton_OnClick(GameObject go)
    {
        Run_Props props = boostsProps[System.Array.IndexOf(levelUpButtons, go.GetComponent<GUI_Button>())];

        // Refused at the maximum level or without enough gold.
        if (props.isMaxLevel || PlayerDataManger.inter.gold < props.LevelUpPrice())
            return;

        PlayerDataManger.inter.gold -= props.LevelUpPrice();
        props.LevelUp();
        ShowLevels();
    }

    private void closeButton_OnClick(GameObject go)
    {
        Hide();
        onClose();
    }
}
