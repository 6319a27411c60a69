/*
 * Plays a coin-collect effect. Six copies of the icon appear at the centre of the root view,
 * shrink to half scale and fly to the icon's position. Each coin leaves 0.1 s after the previous
 * one and disposes itself when it arrives.
 */
using FairyGUI;
using UnityEngine;

public class CoinFlyAnim
{
    public static void MakeFly(GLoader icon, string sfxType = "ui_GetCoin")
    {
        var url = icon.url;

        var endPos = GRoot.inst.GlobalToLocal(icon.LocalToGlobal(Vector2.zero));

        var scaleValue = new Vector2(0.5f, 0.5f);
        
        for (var i = 0; i < 6; i++)
        {
            var loader = new GLoader();

            loader.SetPivot(icon.pivotX, icon.pivotY);
            loader.pivotAsAnchor = icon.pivotAsAnchor;
            loader.SetSize(icon.width, icon.height);
            loader.SetXY(GRoot.inst.width * 0.5f, GRoot.inst.height * 0.5f);
            loader.url = url;

            loader.TweenScale(scaleValue, 0.6f).SetEase(EaseType.BackIn);
            loader.TweenMove(endPos, 0.6f).OnComplete(loader.Dispose).SetDelay(i * 0.1f);

            GRoot.inst.AddChild(loader);
            
            // This is called once per coin inside the loop, so all six sound requests are made
            // during this same call.
            SfxService.UiSfx(sfxType);
        }
    }
}
