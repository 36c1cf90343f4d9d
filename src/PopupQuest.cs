/*
 * Quest list popup built on Popup. ShowPopupQuest slides it to a fixed point at fixSpeed and fills
 * the pooled ItemQuest rows from a list. Rows are stacked stepPosition apart, rows left over are
 * hidden, and the scroll area length is set from the row count. ReloadItemQuest swaps a claimed
 * quest's row to its follow-up quest. When there is no follow-up, it rebuilds all rows from the
 * quest manager's list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PopupQuest : Popup {


    public Vector3 startPositon;
    public float stepPosition;
    private int numShowItem;
        
    public ItemQuest[] arrItemQuest;
    public tk2dUIScrollableArea scrollArea;
    public GameObject content;
    public float fixSpeed;
	void Start ()
    {
        Init();
	}
    public void ShowPopupQuest(List<DQuest> listQuest)
    {
        ShowPopup(new Vector3(0,5,-3),fixSpeed);
        
        LoadItemQuest(listQuest);
    }
    private void LoadItemQuest(List<DQuest> listQuest)
    {
        numShowItem = 0;
        // The step starts one row negative, so the first row sits exactly at startPositon.y. With
        // a stepPosition of 1.5, rows land at y, y-1.5, y-3 and so on.
        float step = -stepPosition;

        // The list may not be longer than arrItemQuest, because rows are indexed directly.
        for (int i = 0; i < listQuest.Count; i++)
        {
            step += stepPosition;
            arrItemQuest[i].gameObject.SetActive(true);
            arrItemQuest[i].gameObject.transform.localPosition = new Vector3(arrItemQuest[i].gameObject.transform.localPosition.x, startPositon.y - step, startPositon.z);
            arrItemQuest[i].LoadQuestInfo(listQuest[i]);
            numShowItem++;
        }
        scrollArea.ContentLength = GetContentLength(numShowItem);
        DeactiveItemNotUse();
    }
    /// <summary>
    /// One or two rows give a length of 1, and three rows give 4.38. Each further row adds
    /// stepPosition; for example, 5 rows with a step of 1.5 give 4.38 + 3 = 7.38.
    /// </summary>
    private float GetContentLength(int num)
    {
        float contentLength = 0;
        switch (num)
        {
            case 1:
                contentLength = 1;
                break;
            case 2:
                contentLength = 1;
                break;
            case 3:
                contentLength = 4.38f;
                break;
            default:
                contentLength = 4.38f + (num - 3) * stepPosition;
                break;
        }
        return contentLength;
    }

    private void DeactiveItemNotUse()
    {
        // Walks from the last row down to index numShowItem. For example, with 6 rows and 4 shown,
        // rows 5 and 4 are hidden.
        for (int i = arrItemQuest.Length - 1; i > numShowItem - 1; i--)
        {
            arrItemQuest[i].gameObject.SetActive(false);
        }
    }
    void Move(Vector3 position)
    {
        Hashtable tweenParams = new Hashtable();
        tweenParams.Add("position", position);
        tweenParams.Add("speed", 1000);
        tweenParams.Add("easetype", "liner");
        iTween.MoveTo(gameObject, tweenParams);
    }
    /// <summary>
    /// Returns the quest of the first row with the matching type, checking hidden rows too, or null
    /// when no row matches.
    /// </summary>
    public DQuest GetQuestByType(DataManager.TypeQuest typeQuest)
    {
        DQuest quest = null;
        foreach (ItemQuest item in arrItemQuest)
        {
            if (item.quest.GetTypeQuest() == typeQuest)
            {
                quest = item.quest;
                break;
            }
        }
        return quest;
    }
    public void ReloadItemQuest(DQuest doneQuest)
    {
        ItemQuest item = null;
        foreach (ItemQuest itemQuest in arrItemQuest)
        {
            if (itemQuest.quest == doneQuest)
            {
                item = itemQuest;
                break;
            }
        }
        // The row holding doneQuest is expected to be found above; item is used without a null
        // check.
        if (doneQuest.GetNextQuest() != null)
        {
            item.LoadQuestInfo(doneQuest.GetNextQuest());
        }
        else
        {
            LoadItemQuest(DataManager.questManager.GetListQuestion());
        }
    }
}
