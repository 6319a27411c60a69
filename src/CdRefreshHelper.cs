/*
 * Drives a cooldown display. SetCdEndTime parses the end time, then Update runs once per frame
 * through NextFrameController until that time passes. While time remains it shows the remaining
 * time, selects controller page 1 and disables the button. Once the time has passed it selects
 * page 0, clears the text and enables the button. Each of the three UI fields is optional and is
 * skipped when null.
 */
using System;
using FairyGUI;

public class CdRefreshHelper
{
    public Controller fairyCdController;

    private DateTime cdEndTime;
    public GTextField timeTf;
    public GButton btn;

    public void SetCdEndTime(string cdEndTime)
    {
        // A string that fails to parse becomes DateTime.MinValue, so the cooldown counts as
        // already over and the idle state shows at once.
        this.cdEndTime = ParseUpgradeCdEndTime(cdEndTime);
        
        Update();
    }

    void Update()
    {
        var now = DateTime.Now;
        var remainTime = cdEndTime - now;

        if (remainTime.Ticks > 0)
        {
            // Update queues itself again only while time remains, so the per-frame loop ends on
            // the first frame after the end time. For example, 1 day, 2 h, 3 m and 4 s left is
            // shown as "26:03:04".
            NextFrameController.active.Enqueue(Update);

            if (fairyCdController != null)
            {
                fairyCdController.SetSelectedIndex(1);   
            }
                
            if (timeTf != null)
            {
                // Whole hours, so cooldowns longer than a day keep their days.
                timeTf.text = ((int)remainTime.TotalHours).ToString("00") + remainTime.ToString(@"\:mm\:ss");   
            }

            if (btn != null)
            {
                btn.enabled = false;
            }
        }
        else
        {
            if (fairyCdController != null)
            {
                fairyCdController.SetSelectedIndex(0);   
            }
                
            if (timeTf != null)
            {
                timeTf.text = "";   
            }
                
            if (btn != null)
            {
                btn.enabled = true;
            }
        }
    }

    public static DateTime ParseUpgradeCdEndTime(string saveRaw)
    {
        DateTime result;

        if (DateTime.TryParse(saveRaw, out result))
        {
            return result;
        }
        else
        {
            return DateTime.MinValue;
        }
    }
}
