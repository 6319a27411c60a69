/// <summary>
/// 按钮类型
/// </summary>
public enum ButtonTypes
{
    /// <summary>
    /// 未定义
    /// </summary>
    NotDefined,

    /// <summary>
    /// pre页
    /// </summary>
    Previous,

    /// <summary>
    /// 下一页
    /// </summary>
    Next
}
