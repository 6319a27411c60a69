/*
 * Adds a fight-power bar and a player camera range on top of TroopController. OnHeroInternal
 * stores the power and forwards the army radius to the camera when isPlayer is true. Spawn creates
 * the bar and fills it with the stored power, and DestroyBars removes it.
 */
using System.Runtime.CompilerServices;
using PathologicalGames;
using UnityEngine;

public class HeroController : TroopController
{
    public string nickname;
    private Bomb.Scripts.ugui.HeroBar _heroBar;
    private uint _fightPower;

    /// <summary>
    /// Heroes keep a scale of 1 whatever the base class would compute.
    /// </summary>
    public override float CalcSelfScale()
    {
         return 1;
    }

     public void ModifyRange(float armyRange, bool isPlayer)
     {
         // Only the player's hero moves the camera height; other heroes' radii are ignored here.
         if (isPlayer)
         {
             GameController.instance.MainCamController.SetArmyRange(armyRange);

         }

     }

    public void OnHeroMatchVO(HeroMatchVO vo)
    {
        nickname = vo.nickname;
    }

    public void OnHeroInternal(uint fightPower, float armyRadius, Vector3 armyCenterPos, int numTroops, float courage,
        bool isPlayer)
    {
        // Stored even when there is no bar yet, so Spawn can show the latest value.
        this._fightPower = fightPower;
        ModifyRange(armyRadius, isPlayer);
        // Unity's bool conversion is false both for null and for a destroyed bar.
        if (_heroBar)
        {
            _heroBar.setData(_fightPower);            
        }
    }

    public override void Spawn()
    {
        // The base spawn runs first, then the bar is created for this controller.
        base.Spawn();
        _heroBar = UIService.getInstance().CreateHeroBar(this);
        _heroBar.setData(_fightPower); 
    }

    protected override void DestroyBars()
    {
        base.DestroyBars();
        if (_heroBar != null)
        {
            Destroy(_heroBar.gameObject);            
        }
        // Cleared so that OnHeroInternal stops writing to a bar that is being destroyed.
        this._heroBar = null;
    }
}
