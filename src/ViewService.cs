/*
 * Builds view controllers for entities from a numeric type code and binds each one to its entity.
 * It also holds the mist controller, whose range is updated through RefreshMist. It is reached
 * through a lazily created singleton.
 */
using System;

using Bomb.Scripts.controllers;

using PathologicalGames;

using UnityEngine;

using Object = UnityEngine.Object;

public class ViewService
{
  private static ViewService _instance;
  private MistController mistController;

  public static ViewService getInstance()
  {
    if (_instance == null) _instance = new ViewService();
    return _instance;
  }

  public ViewService()
  {
  }

  public IViewController CreateView(
    Contexts contexts,
    Entitas.Entity entity,
    int type)
  {
    IViewController vc = null;
    // Type 1 gives a troop view, 2 a projectile view, and 3 an instance of the entity's view
    // prefab with its TeamCenterController.
    if (type == 1)
      vc = new TroopViewController();
    else if (type == 2)
      vc = new ProjectileViewController();
    else if (type == 3)
      vc = Object.Instantiate(((GameEntity)entity).viewPrefab.prefab).GetComponent<TeamCenterController>();

    // Unknown type codes, or a prefab without that component, end here with an exception.
    if (vc == null) throw new Exception("找不到符合类型的IViewController实现 for type" + type);

    vc.BindEntity(entity);
    return vc;
  }

  public void BindViews(MistController mistController)
  {
    this.mistController = mistController;
  }

  public void RefreshMist(float range)
  {
    // BindViews must be called before this, since the mist controller starts out null.
    mistController.MistRange = range;
  }

  private static SpawnPool getShapesPool()
  {
    return PoolManager.Pools[ConfigService.POOL_SHAPES];
  }
}
