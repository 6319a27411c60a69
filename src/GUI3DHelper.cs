/*
 * Shows 3D prefabs inside FairyGUI graphs. Each maker instantiates a prefab, pushes it to z 1000
 * at a large scale, wraps it in a GoWrapper and sets that wrapper as the GGraph's native object.
 * The static makers return the wrapper, or the prefab's UI3DTroopController, for the caller to
 * keep. The instance form stores its model in _hero3D so that Dispose can destroy it, and its
 * Update re-queues itself to follow the placer each frame.
 */
using System;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using FairyGUI;
using UnityEngine;

public class GUI3DHelper
{
    private readonly GGraph _hero3DPlacer;
    private Transform _hero3D;
    
    public GUI3DHelper(GGraph hero3DPlacer)
    {
        _hero3DPlacer = hero3DPlacer;
    }

    public void Dispose()
    {
        // Only a model that still has a parent is destroyed. The reference is then cleared, so a
        // second call does nothing.
        if (_hero3D != null && _hero3D.parent != null)
        {
            UnityEngine.Object.Destroy(_hero3D.gameObject);
            _hero3D = null;
        }
    }

    public static UI3DTroopController MakeGUI3D(HeroConfig heroConfig, GGraph placer)
    {
        var model = UnityEngine.Object.Instantiate(heroConfig.ui3DPrefab);
        model.transform.localPosition = new Vector3(0, 0, 1000);
        model.transform.localScale = new Vector3(300, 300, 300);

        var wrapper = new GoWrapper(model);
        // The prefab must carry a UI3DTroopController, or the next line fails on a null component.
        var controller = model.GetComponent<UI3DTroopController>();
        controller.wrapper = wrapper;

        placer.SetNativeObject(wrapper);

        return controller;
    }

    public static GoWrapper MakeGUIEffect(GGraph placer, GameObject prefabEffect)
    {
        return MakeGUIEffect(placer, prefabEffect, 200);
    }

    public static void ClearGUIEffect(GoWrapper wrapper)
    {
        // The target is read from the wrapper before the wrapper is disposed, and is then
        // destroyed separately.
        var targetGo = wrapper.wrapTarget;
        wrapper.Dispose();
        UnityEngine.Object.Destroy(targetGo);
    }

    public static GoWrapper MakeGUIEffect(GGraph placer, GameObject prefabEffect, float scale)
    {
        var effect = UnityEngine.Object.Instantiate(prefabEffect);
        effect.transform.localPosition = new Vector3(0, 0, 1000);
        effect.transform.localScale = new Vector3(scale, scale, scale);

        var wrapper = new GoWrapper(effect);
        placer.SetNativeObject(wrapper);

        return wrapper;
    }

    public GUI3DHelper PutGUI3D(HeroConfig heroConfig)
    {
        var model = UnityEngine.Object.Instantiate(heroConfig.ui3DPrefab);
        model.transform.localPosition = new Vector3(0, 0, 1000);
        model.transform.localScale = new Vector3(300, 300, 300);

        var wrapper = new GoWrapper(model);
        _hero3DPlacer.SetNativeObject(wrapper);
        _hero3D = model.transform;
        
        // Returns this so calls can be chained; the created object is kept in _hero3D for Dispose.
        return this;
    }

    private void Update()
    {
        var hero3DPos = _hero3DPlacer.position;
        
        hero3DPos.x += _hero3DPlacer.pivot.x;
        hero3DPos.y += _hero3DPlacer.pivot.y;
        
        Vector2 screenPos = GRoot.inst.LocalToGlobal(_hero3DPlacer.position);
        // FairyGUI's global y grows downward from the top, while Unity screen y grows upward from
        // the bottom, so y is flipped before the camera conversion.
        screenPos.y = Screen.height - screenPos.y;
        Debug.Log($"GUI3DHelper/53_hero3DPlacer.pivot={screenPos}");

        var pos = FairyGUI.StageCamera.main.ScreenToWorldPoint(screenPos);
        pos.z = -3;
        _hero3D.position = pos;
        
        // Re-queues itself, so once started it moves the model every frame.
        NextFrameController.active.Enqueue(Update);
    }
}
