namespace FairyGUI
{
	/// <summary>
	/// Destroy is 0 and so the default; Custom leaves cleanup to the caller.
	/// </summary>
	public enum DestroyMethod
	{
		Destroy,

		Unload,

		None,

		ReleaseTemp,

		/// <summary>
		/// 交给用户管理。
		/// </summary>
		Custom
	}
}
