/*
 * Links an Entitas GameEntity to a TroopController in the scene. BindEntity registers the entity's
 * listeners, copies its current components, and queues creation of the GameObject on the main
 * thread through Loom. Most later events are also queued to the main thread. Position and rotation
 * go straight to the controller, which guards them with locks. Position changes of the
 * player-managed entity also move the main camera target. Hero entities get extra hero setup and
 * hero updates.
 */
using Bomb.Scripts.configs;
using Entitas;
using UnityEngine;
using utils;
using Loom = utils.Loom;

public class TroopViewController : IViewController, IPositionListener, IRotationListener, IMovingListener,
    IIdleListener, IAttackingListener, IDyingListener, IHealthListener, IFactionListener,
    IHeroListener, IHealthMaxListener
{
    private TroopController viewController;

    GameEntity _bindEntity;
    public Vector3 missileSenderPos;
    private bool IsPlayer;

    void OnCreateGo(GameObject viewPrefab, Vector3 pos, Quaternion rot, float health, int faction, byte star,bool isAutoDestroyDeadBody)
    {
        // Faction, pose and health are set right after Instantiate, so the controller's Start can
        // apply the pose.
        var go = Object.Instantiate(viewPrefab);
        viewController = go.GetComponent<TroopController>();
        viewController.ModifyFaction(faction);
        viewController.ModifyPosition(pos);
        viewController.ModifyRotation(rot);
        viewController.health = viewController.maxHealth = health;
        viewController.isAutoDestroyDeadBody = isAutoDestroyDeadBody;
        viewController.meCombineStar = star;

        missileSenderPos = viewController.CalcProjectileLaunchPos();
    }

    private void OnCreateGoHero(HeroMatchVO vo, uint fightPower, float armyRadius)
    {
        (viewController as HeroController).OnHeroMatchVO(vo);
        (viewController as HeroController).OnHeroInternal(fightPower, armyRadius, Vector3.zero, 0, 0, IsPlayer);
    }

    public void BindEntity(Entity bindEntity)
    {
        _bindEntity = (GameEntity) bindEntity;
        // Whether the entity is player-managed is read once at bind time; it decides camera
        // following and is passed to the hero updates.
        IsPlayer = _bindEntity.isPlayerManaged;
        _bindEntity.AddPositionListener(this);
        _bindEntity.AddRotationListener(this);
        _bindEntity.AddMovingListener(this);
        _bindEntity.AddIdleListener(this);
        _bindEntity.AddAttackingListener(this);
        _bindEntity.AddHealthListener(this);
        _bindEntity.AddHealthMaxListener(this);
        _bindEntity.AddDyingListener(this);
        _bindEntity.AddFactionListener(this);

        // Component values are copied on the calling thread, so the queued closure uses a snapshot
        // and doesn't read the entity later.
        var pos = _bindEntity.position.value;
        var rot = _bindEntity.rotation.value;
        var prefab = _bindEntity.viewPrefab.prefab;
        var health = _bindEntity.health.value;
        var faction = _bindEntity.faction.value;
        byte star = 0;
        if (_bindEntity.hasAwakenStar)
        {
            star = _bindEntity.awakenStar.Star;
        }

        Loom.InvokeMain(() => { OnCreateGo(prefab, pos, rot, health, faction, star, true); });
        if (_bindEntity.hasHero)
        {
            // Only entities with a hero component get the hero listener and the hero setup.
            _bindEntity.AddHeroListener(this);
            var armyRange = _bindEntity.hero.ArmyRadius;
            HeroMatchVO vo = _bindEntity.heroMatch.value;
            uint fightPower = _bindEntity.hero.FightPower;
            Loom.InvokeMain(() => { OnCreateGoHero(vo, fightPower, armyRange); });
        }
    }

    public void AddEffect(GameObject effPrefab, float autoRemoveInSec)
    {
        Loom.InvokeMain(delegate { viewController.AddEffect(effPrefab, autoRemoveInSec); });
    }

    public void UnbindEntity(bool isImmediately = false)
    {
        // Only an immediate unbind removes the view here, bypassing the death animation.
        if (isImmediately)
        {
            Loom.InvokeMain(delegate { viewController.ClearIgnoreDying(); });
        }
    }

    public void OnPosition(GameEntity entity, Vector3 value)
    {
        // The null check is needed because position events don't go through Loom and can arrive
        // before the queued creation has run.
        if (viewController != null)
        {
            viewController.ModifyPosition(value);
        }

        if (IsPlayer)
        {
            GameController.instance.MainCamController.SetTargetPos(value);
        }
    }

    public void OnRotation(GameEntity entity, Quaternion value)
    {
        if (viewController != null)
        {
            viewController.ModifyRotation(value);
        }
    }

    public void OnMoving(GameEntity entity)
    {
        Loom.InvokeMain(delegate { viewController.OnMovingInternal(); });
    }

    public void OnIdle(GameEntity entity)
    {
        Loom.InvokeMain(delegate { viewController.OnIdleInternal(); });
    }

    public void OnAttacking(GameEntity entity, SkillConfig skill, float attackBeginTimestamp,
        AttackingComponent.AttackPhraseDefines attackPhrase)
    {
        Loom.InvokeMain(delegate { viewController.OnAttackingInternal(attackBeginTimestamp, attackPhrase); });
    }

    public void OnDying(GameEntity entity)
    {
        // The config is read on the calling thread and captured for the queued call.
        var config = (TroopConfig) entity.configSo.value;
        Loom.InvokeMain(delegate { viewController.OnDyingInternal(config); });
    }

    public void OnHealth(GameEntity entity, float value)
    {
        var config = (TroopConfig) entity.configSo.value;
        Loom.InvokeMain(delegate { viewController.OnHealthInternal(config, value); });
    }

    public void OnHealthMax(GameEntity entity, float value, float buffedValue)
    {
        // The life bar uses the buffed maximum, not the base value.
        Loom.InvokeMain(delegate { viewController.OnHealthMaxInternal(buffedValue); });
    }

    public void OnFaction(GameEntity entity, int value)
    {
        Loom.InvokeMain(delegate { viewController.ModifyFaction(value); });
    }

    public void OnHero(GameEntity entity, uint fightPower, float armyRadius, Vector3 armyCenterPos, int numTroops, float courage)
    {
        Loom.InvokeMain(delegate
        {
            (viewController as HeroController).OnHeroInternal(fightPower, armyRadius, armyCenterPos, numTroops, courage, IsPlayer);
        });
    }
}
