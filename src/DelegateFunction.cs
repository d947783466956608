using UnityEngine;

/// <summary>
/// 以对象为参数的回调 (UIFriendDel)
/// </summary>
public delegate void DelegateFunction(GameObject go);
