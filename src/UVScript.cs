/*
 * Scrolls this object's main texture each frame on the axes enabled by xCan and yCan; the offset
 * eases toward 2 and wraps to 0 once it passes 1.
 */
using UnityEngine;

public class UVScript : MonoBehaviour
{
	public bool xCan;
	public bool yCan;
	Material material;
	float offset;
	float x,y;

	void Start () {
		// 获取 Renderer 组件对应的 Material
		material = renderer.material;
	}
	
	void Update () {
		//舞台背景边框滚动
		offset = Mathf.Lerp(offset, 2, Time.deltaTime*0.1f);
		if(xCan)x = offset;
		if(yCan)y = offset;
		material.SetTextureOffset("_MainTex", new Vector2(x , y));
		if(offset > 1)offset = 0;
	}
}
