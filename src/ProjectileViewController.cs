/*
 * Links a projectile entity to a ProjectileController instance. BindEntity registers for position,
 * rotation and dying events and asks Loom to create the prefab instance. Later position and
 * rotation events are written into the controller's values, and OnDying passes the final pose on
 * for the impact effect.
 */
using PathologicalGames;
using UnityEngine;

/**
 * 移动中的弹道. 注意, 不是子弹的运送工具哦.
 *
 * skill没有viewController, 因为他的表现全由特效控制器(view脚本: VFXUpdateController)来控制
 */
public class ProjectileViewController : IViewController, IPositionListener, IRotationListener, IDyingListener
{
    private ProjectileController viewController;

    /// <summary>
    /// The pose is stored before OnBind, because OnBind uses it to place the first particles.
    /// </summary>
    private void OnCreateGo(GameObject viewPrefab, Vector3 pos, Quaternion rot)
    {
        var gameObject = MonoBehaviour.Instantiate(viewPrefab);
        this.viewController = gameObject.GetComponent<ProjectileController>();
        this.viewController.dotsPosition.val = pos;
        this.viewController.dotsRotation.val = rot;
        this.viewController.OnBind();
    }

    private GameEntity _bindEntity;

    public void BindEntity(Entitas.Entity bindEntity)
    {
        _bindEntity = (GameEntity)bindEntity;
        _bindEntity.AddPositionListener(this);
        _bindEntity.AddRotationListener(this);
        _bindEntity.AddDyingListener(this);

        //尽快把一些属性拷贝到Mono脚本上
        var pos = _bindEntity.position.value;
        var rot = _bindEntity.rotation.value;
        GameObject prefab = this._bindEntity.viewPrefab.prefab;


        utils.Loom.InvokeMain(() => { OnCreateGo(prefab, pos, rot); });
    }


    public void UnbindEntity(bool isImmediately = false)
    {
        // Without isImmediately nothing happens here; the dying listener handles removal.
        if (isImmediately)
        {
            //而不是验尸.
            //让特效自行销毁
            OnDying(_bindEntity);
        }
    }

    public void OnPosition(GameEntity entity, Vector3 value)
    {
        // Events that arrive before the instance exists are dropped; the pose captured in
        // BindEntity covers the start.
        if (viewController != null)
        {
            viewController.dotsPosition.val = value;
        }
    }

    public void OnRotation(GameEntity entity, Quaternion value)
    {
        if (viewController != null)
        {
            viewController.dotsRotation.val = value;
        }
    }

    public void OnDying(GameEntity entity)
    {
        // Reads the bound entity, not the argument, and captures the pose before passing it to
        // Loom.
        var pos = _bindEntity.position.value;
        var rot = _bindEntity.rotation.value;
        utils.Loom.InvokeMain(() => { viewController.OnDyingInternal(pos, rot); });
    }
}
