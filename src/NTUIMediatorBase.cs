/*
 * Base for all the mediators: holds one FairyGUI component, either wrapped or created from a
 * package, and gives sizing, pop-in animation and root attach/detach helpers.
 */
using UnityEngine;
using FairyGUI;
public class NTUIMediatorBase
{
	protected GComponent _mainView;
	
	public GComponent ui {get{return _mainView;}}
	
	public NTUIMediatorBase(GComponent res)
	{
		_mainView = res;
	}
	
	public NTUIMediatorBase(string pkgName, string resName)
	{
		_mainView = UIPackage.CreateObject(pkgName, resName).asCom;
	}
	
	/// <summary>
	/// Matches the root size and keeps height tied to the root, then pins the view to the origin.
	/// </summary>
	public void MakeFullScreen()
	{
		_mainView.SetSize(GRoot.inst.width, GRoot.inst.height);
		_mainView.AddRelation(GRoot.inst, RelationType.Height);
		_mainView.SetPosition(0.0f, 0, 0);
	}
	
	public void AnimatePopOut()
	{
		// Starts at 20% and tweens to full size over 0.4s; BackOut briefly overshoots before
		// settling.
		_mainView.SetScale(0.2f, 0.2f);
		_mainView.TweenScale(Vector2.one, 0.4f).SetEase(EaseType.BackOut);
	}
	
	public void ShowInRoot()
	{
		// The parent check stops a second call from re-adding an already shown view.
		if (_mainView.parent == null)
		{
			GRoot.inst.AddChild(_mainView);
		}
	}
	
	/// <summary>
	/// Only detaches; the view survives, so subclasses call Dispose themselves when they are done
	/// with it.
	/// </summary>
	public void HideInRoot()
	{
		_mainView.RemoveFromParent();
	}
}
