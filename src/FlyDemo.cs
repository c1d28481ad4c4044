using UnityEngine;

public class FlyDemo : MonoBehaviour
{
	//上下运动的速度
	public float Speed = 1.0f;
	//上下运动的幅度值
	public float Height = 1.0f;
	//缓存tranform，提升性能
	Transform tran;

	float deltaTime;

	// Use this for initialization
	void Start()
	{
		tran = transform;
	}

	// Update is called once per frame
	void Update()
	{
		// Speed divides the elapsed time, so larger values slow the motion; one cycle takes
		// 2π·Speed seconds, about 6.28 at 1.
		deltaTime += Time.deltaTime;

		//使用余弦值控制上下浮动
		float y = Mathf.Cos(deltaTime / Speed);
		//只计算z轴的变化，x和y固定为0，使其上下浮动
		tran.localPosition = new Vector3(0, 0, y * Height);

	}
}
