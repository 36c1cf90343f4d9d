/*
 * Shows a stat value as text next to a horizontal bar whose clip width animates toward value /
 * maxNumeral. Both SetNumeral overloads set the text and call LoadProcess, which picks a
 * direction. A chain of coroutines then moves the width by speedProcess per step until it lands
 * exactly on the target. maxNumeral must be set before any SetNumeral call.
 */
using UnityEngine;
using System.Collections;

public class NumeralItem : MonoBehaviour {

    public tk2dTextMesh txtNumeral;
    public tk2dTextMesh txtPlushNumeral;
    public tk2dClippedSprite spriteProcess;
    public float maxNumeral;
    private float maxLongProcess;
    private float heightProcess;
    private float targetLong;
    /// <summary>
    /// Change in clip width per step, as a fraction of the full bar. For example, growing from 0.01
    /// to 0.5 takes 70 steps.
    /// </summary>
    private static float speedProcess = 0.007f;
	void Start () {
	
	}
    void Awake()
    {
        // The bar starts at 0.01 wide, the same floor that LoadProcess applies, so a zero value
        // still shows a sliver.
        spriteProcess.ClipRect = new Rect(0,0,0.01f,1);

    }
	// Update is called once per frame
	void Update () {
	
	}

    public void SetNumeral(float numeral,float nextNumeral)
    {
        DFunction.SetText(txtNumeral,""+numeral);
        if(txtPlushNumeral!= null)
        {
            txtPlushNumeral.gameObject.SetActive(true);
        }  
            DFunction.SetText(txtPlushNumeral, "+ " + nextNumeral);
            LoadProcess(numeral);
    }
    public void SetNumeral(float numeral)
    {
        LoadProcess(numeral);
        DFunction.SetText(txtNumeral, "" + numeral);
        if(txtPlushNumeral != null)
        {
             txtPlushNumeral.gameObject.SetActive(false);
        }
    }
    private void LoadProcess(float numeral)
    {
        // For example, a value of 30 with a maxNumeral of 120 gives a target of 0.25.
        targetLong = numeral/maxNumeral;
        if(targetLong<0.01f)
        {
          targetLong = 0.01f;
        }
        if(targetLong > spriteProcess.ClipRect.width)
        {
            StartCoroutine(CountTimeProcess(true));
        }
        else
        {
            StartCoroutine(CountTimeProcess(false));
        }
    }

    IEnumerator CountTimeProcess(bool isUp)
    {
         // The wait is tiny, so in practice the width changes about once per frame.
         yield return new WaitForSeconds(0.0001f);
         if(isUp)
         {
             UpProcess();
         }
         else
         {
             DownProcess();
         }

    }
    void UpProcess()
    {
        // The target is checked again on every step, so a chain stops once the width has reached
        // it.
        if(targetLong>spriteProcess.ClipRect.width)
        {
            // The last step snaps to the exact target instead of overshooting it.
            if(spriteProcess.ClipRect.width+speedProcess >targetLong)
            {
                spriteProcess.ClipRect = new Rect(0, 0, targetLong, 1);
            }
            else
            {
                spriteProcess.ClipRect = new Rect(0, 0, spriteProcess.ClipRect.width + speedProcess, 1);
                StartCoroutine(CountTimeProcess(true));
            }
        }
    }
    void DownProcess()
    {
        if(targetLong< spriteProcess.ClipRect.width)
        {
            // Mirrors UpProcess: it shrinks by speedProcess per step and snaps to the target on
            // the final step.
            if(spriteProcess.ClipRect.width - speedProcess < targetLong)
            {
                spriteProcess.ClipRect = new Rect(0, 0, targetLong, 1);
            }
            else
            {
                 spriteProcess.ClipRect = new Rect(0, 0, spriteProcess.ClipRect.width - speedProcess, 1);
                StartCoroutine(CountTimeProcess(false));
            }
        }
    }
}
