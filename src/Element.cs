using UnityEngine;

/// <summary>
/// 场景元素信息
/// </summary>
[System.Serializable]
public struct Element
{
    /// <summary>
    /// 预设件名称
    /// </summary>
    public string name;
    /// <summary>
    /// 元素类型
    /// </summary>
    public ElementType type;
    /// <summary>
    /// 通用属性
    /// </summary>
    public ObsParameters _parameters;
    /// <summary>
    /// position
    /// </summary>
    public Vector3 _position;
    /// <summary>
    /// scale
    /// </summary>
    public Vector3 _scale;
    /// <summary>
    /// 角度
    /// </summary>
    public Vector3 _eulerAngles;
    /// <summary>
    /// A shared, writable static field; assigning to it changes the value for every user.
    /// </summary>
    public static Vector3 dfv = Vector3.zero;
}
