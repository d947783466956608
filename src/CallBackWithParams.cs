/// <summary>
/// 带参数回调 (一个或两个参数)
/// </summary>
public delegate void CallBackWithParams<T>(T arg);

public delegate void CallBackWithParams<T1, T2>(T1 arg1, T2 arg2);
