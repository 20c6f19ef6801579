/*
 * Fades the Text of a list of buttons in or out and shows at most one video button. AddButtons
 * must come before Initialize, which sets every Text alpha to its start value and turns on the
 * per-frame fade; addVideoButtons must come before InitializeVideo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorChanger : MonoBehaviour
{
    private bool isInit;
    private bool isIn;

    private List<Button> buttons;
    private List<Button> videoButtons;

    public void AddButtons(List<Button> buttons)
    {
        this.buttons = buttons;
    }

    public void addVideoButtons(List<Button> videoButtons)
    {
        this.videoButtons = videoButtons;
    }

    public void Initialize(bool isIn)
    {
        if (buttons == null)
            return;
        this.isIn = isIn;
        foreach (Button button in buttons)
        {
            // Fading in starts at alpha 0 and fading out at 1; the Text is read from the button's
            // own GameObject.
            button.GetComponent<Text>().color = new Color(button.GetComponent<Text>().color.r, button.GetComponent<Text>().color.g, button.GetComponent<Text>().color.b, isIn ? 0f : 1f);
        }
        isInit = true;
    }

    public void InitializeVideo(int videoIndex, bool isIn,bool levelsUnlocked)
    {
        Debug.Log("改变gameobj 的颜色值:" + videoIndex);
        if (videoButtons == null)
            return;
        float alpha;
        // Alpha is 255 only when isIn is true and levelsUnlocked is false; any other combination
        // gives 0.
        if(isIn == true && levelsUnlocked == false)
        {
            alpha = 255;
        } else {
            alpha = 0;
        }

        // Only the button at index videoIndex can be visible; all others are hidden.
        for (int i = 0; i < videoButtons.Count; i++)
        {
            if (i == videoIndex)
            {
                videoButtons[i].GetComponent<Image>().color = new Color(videoButtons[i].GetComponent<Image>().color.r,
               videoButtons[i].GetComponent<Image>().color.g,
               videoButtons[i].GetComponent<Image>().color.b, alpha);
            }
            else
            {
                videoButtons[i].GetComponent<Image>().color = new Color(videoButtons[i].GetComponent<Image>().color.r,
               videoButtons[i].GetComponent<Image>().color.g,
               videoButtons[i].GetComponent<Image>().color.b, 0);
            }
        }
    }

    void Update()
    {
        if (!isInit)
        {
            return;
        }
        foreach (Button button in buttons)
        {
            // Alpha moves 1.2 per second, so a full fade takes about 0.83 s; nothing here clamps
            // it or stops the loop once it passes 0 or 1.
            button.GetComponent<Text>().color = new Color(button.GetComponent<Text>().color.r, button.GetComponent<Text>().color.g, button.GetComponent<Text>().color.b, button.GetComponent<Text>().color.a + (isIn ? Time.deltaTime : -Time.deltaTime) * 1.2f);
        }
    }
}
