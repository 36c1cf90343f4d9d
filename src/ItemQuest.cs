/*
 * Shows one quest row and lets the player claim it. LoadQuestInfo fills the texts, the reward
 * icon, the progress text and a MyProcess bar from the quest and from the count that
 * QuestionController reports for it, and it turns the claim button on or off. A click passes the
 * stored quest back to QuestionController.ClaimedQuest.
 */
using UnityEngine;

public class ItemQuest : MonoBehaviour
{
    public tk2dUIItem buttonClaim;
    public tk2dTextMesh txtDescription;
    public tk2dTextMesh txtMoneyReward;
    public tk2dTextMesh txtProcess;
    public tk2dTextMesh txtName;
    public tk2dSprite iconMoney;

    private DataManager.TypeReward typeReward;
    public MyProcess process;
    /// <summary>
    /// Mirrors whether the claim button was last enabled by LoadQuestInfo.
    /// </summary>
    public bool isAllowToClaim;

    /// <summary>
    /// The quest last loaded into this row; ClaimListener claims it and PopupQuest looks rows up by
    /// it.
    /// </summary>
    public DQuest quest;

	void Start ()
    {
        buttonClaim.OnClick += ClaimListener;
	}
    /// <summary>
    /// Claim is enabled once the current count reaches the required count. Reward icon is gold for
    /// MONEY and jewel for any other reward type.
    /// </summary>
    public void LoadQuestInfo(DQuest quest)
    {
        this.quest = quest;
        int numeral = QuestionController.instance.GetCurrentNumeral(quest);
        if (numeral >= quest.GetNumeralRequire())
        {
            isAllowToClaim = true;
            DFunction.EnableClickButton(buttonClaim);
        }
        else
        {
            isAllowToClaim = false;
            DFunction.DisableClickButton(buttonClaim);
        }
        DFunction.SetText(txtName, quest.GetName());
        DFunction.SetText(txtDescription, quest.GetDescription());
        DFunction.SetText(txtMoneyReward, "" + quest.GetNumeralReward());
        typeReward = quest.GetTypeReward();
        if (typeReward == DataManager.TypeReward.MONEY)
        {
            DFunction.SetSprite(iconMoney, "icon_gold",gameObject);
        }
        else
        {
            DFunction.SetSprite(iconMoney, "icon_jewel", gameObject);
        }
      
        // For these two quest types, progress is shown one lower on both sides. For example, a
        // count of 3 with 5 required shows "2/4". The claim check above still compares the raw
        // count against the raw requirement.
        if (quest.GetTypeQuest() == DataManager.TypeQuest.UNLOCK_UNIT || quest.GetTypeQuest() == DataManager.TypeQuest.UPGRADE_SET_EQUIPMENT)
        {
            // A count of 0 stays 0 in the text, while the bar below is given numeral - 1.
            DFunction.SetText(txtProcess, ((numeral > 0 ? numeral-1: numeral)) + "/" + (quest.GetNumeralRequire() - 1));
            process.LoadProcess(numeral - 1, quest.GetNumeralRequire() - 1, false);
        }
        else
        {
            DFunction.SetText(txtProcess, numeral + "/" + quest.GetNumeralRequire());
            process.LoadProcess(numeral, quest.GetNumeralRequire(), false);
        }
    }
    private void ClaimListener()
    {
        QuestionController.instance.ClaimedQuest(quest);
    }
}
