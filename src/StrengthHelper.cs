/*
 * Regenerates the strength item over time. The constructor reads the cap, interval, per-tick
 * amount and ad amount from the coefficient row. It then queues a one-off offline award for the
 * next frame and starts Update, which re-queues itself every frame. Every gain goes through
 * AddStrength, which writes the capped total to PlayerModel.
 */
using System;
using FairyGUI;
using UnityEngine;

public class StrengthHelper
{
    private int _strengthMax;
    public int strengthMax
    {
        get { return _strengthMax; }
    }
    
    private int _secondsInterval;
    private int _strengthByTime;
    private int _strengthByAd;

    private float _lastTickTime;
    
    public float strengthRecoveryLeftSec;
    
    public StrengthHelper(NTCsvCoef strengthCoef, double seconds)
    {
        _strengthMax = strengthCoef.param2;
        _secondsInterval = strengthCoef.param4;
        _strengthByTime = strengthCoef.param3;
        _strengthByAd = strengthCoef.param5[0];
        
        _lastTickTime = UIService.getInstance().time;
        
        NextFrameController.active.Enqueue(()=> {OfflineStrength(seconds);});

        Update();
    }
    
    public void OfflineStrength(double delta)
    {
        if (delta <= 0)
        {
            return;
        }

        // Only whole intervals count: at 1 per tick every 300 s, 1000 s offline gives 3.
        var num = _strengthByTime * (int)Math.Floor(delta / _secondsInterval);
        AddStrength(num);
        
        if (num < 1)
        {
            // When less than one interval has passed offline, that partial time is moved onto the
            // tick clock. For example, with a 300 s interval, 200 s offline makes the next tick
            // come 100 s sooner.
            _lastTickTime -= (int) Math.Floor(delta) % _secondsInterval;
        }
    }

    public void AddStrByAd()
    {
        AddStrength(_strengthByAd);
    }
    
    private void AddStrength(int num)
    {
        var currNum = PlayerModel.getInstance().GetItemNum(PlayerModel.STRENGTH_ID);

        // A total that is already above the cap is left as it is; otherwise the result is capped,
        // so a cap of 30 with 28 current plus 5 ends at 30.
        if (currNum > _strengthMax)
        {
            return;
        }

        currNum += num;
        if (currNum >= _strengthMax)
        {
            currNum = _strengthMax;
        }
        
        PlayerModel.getInstance().SetItem(PlayerModel.STRENGTH_ID, currNum);

        if (num>0 )
        {
            PlayerModel.getInstance().StrengthAddedByTime();
        }
    }

    private void Update()
    {
        var timeCurr = UIService.getInstance().time;
        var delta = timeCurr - _lastTickTime;
        
        if (delta >= _secondsInterval)
        {
            AddStrength(_strengthByTime);
            _lastTickTime = timeCurr;
        }

        // Measured from the last tick, so it is reset to a full interval on the frame the tick fires.
        strengthRecoveryLeftSec = _secondsInterval - (timeCurr - _lastTickTime);
        
        NextFrameController.active.Enqueue(Update);
    }
}
