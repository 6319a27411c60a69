/*
 * Render target contract: sorting order, a pre-update hook, per-context update, and reload.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace FairyGUI
{
	public interface EMRenderTarget
	{
		int EM_sortingOrder { get; }
		void EM_BeforeUpdate();
		void EM_Update(UpdateContext context);
		void EM_Reload();
	}
}
