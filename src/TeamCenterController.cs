/*
 * Shows a team's centre: it follows the bound entity's position and rotation events and scales a
 * range circle to the hero's army size each frame. Unbinding destroys the object.
 */
using UnityEngine;

/**
 * 我方的军团 {逻辑中心视图}.
 * 敌人的阵形?
 */
public class TeamCenterController : MonoBehaviour, IViewController, IPositionListener, IRotationListener
{
    private GameEntity _bindEntity;

    public Transform armyRangeCircle;

    public void BindEntity(Entitas.Entity bindEntity) 
    {
        _bindEntity = (GameEntity)bindEntity;
        _bindEntity.AddPositionListener(this);
        _bindEntity.AddRotationListener(this);
    }

    public void UnbindEntity(bool isImmediately = false)
    {
        // Destroys the object whatever isImmediately is.
        Destroy(this.gameObject);
        Debug.Log("TeamCenterController/21");
    }

    public void OnPosition(GameEntity entity, Vector3 value)
    {
        transform.position = value;
    }

    void Update()
    {
        if (_bindEntity != null && 
            _bindEntity.teamCenter.heroEntity != null)
        {
            GameEntity heroEntity = _bindEntity.teamCenter.heroEntity;

            // A dying hero, or one without a hero component, leaves the circle at its last size.
            if (heroEntity.hasHero && !heroEntity.isDying)
            {
                // An ArmyRadius of 3 scales the circle to 6 on every axis.
                float diameter = _bindEntity.teamCenter.heroEntity.hero.ArmyRadius * 2;
                armyRangeCircle.localScale = new Vector3(diameter, diameter, diameter);
            }
        }
    }

    public void OnRotation(GameEntity entity, Quaternion value)
    {
        transform.rotation = value;
    }
}
