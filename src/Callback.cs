/// <summary>
/// 无参回调
/// </summary>
public delegate void Callback();
