using UnityEngine;

/// <summary>
/// Tests whether the pointer screen position lies inside a rectangle around a point; edges count as
/// inside.
/// </summary>
public class CheckMouseOver
{
	
	private void Awake()
	{
	}
	
	/**
	 * 座標の中にマウスカーソルがあるか調べる
	 * @param camera 入力を取ることが出来るカメラ
	 * @param obj ボタンやオブジェクトの座標
	 * @param radius 半径
	 * @return bool 
	 */
	public bool checkObject(Camera camera, GameObject obj, double radius)
	{
		// The same radius on both axes makes the test area a square.
		return checkObject(camera, obj, radius, radius);
	}
	
	/**
	 * 座標の中にマウスカーソルがあるか調べる
	 * @param obj ボタンやオブジェクトの座標
	 * @param radiusX X軸の半径
	 * @param radiusY Y軸の半径
	 * @return bool 
	 */
	public bool checkObject(Camera camera,  GameObject obj, double radiusX, double radiusY)
	{
		bool isHit = false;
		
		// The world position is compared directly with a screen position, so this only agrees
		// where the two coordinate spaces coincide.
		Vector3 vec3 = obj.transform.position;
		Vector2 vec2 = Singleton<InputDeviceManager>.getInstance().getInputScreenPos(camera);
		if ((vec3.x - radiusX) <= vec2.x && (vec3.x + radiusX) >= vec2.x)
		{
			if ((vec3.y - radiusY) <= vec2.y && (vec3.y + radiusY) >= vec2.y)
			{
				isHit = true;
			}
		}
		
		return isHit;
	}
	
	/**
	 * 座標の中にマウスカーソルがあるか調べる
	 * @param vec3 ボタンやオブジェクトの座標
	 * @param radius 半径
	 * @return bool 
	 */
	public bool checkObjectVec(Camera camera, Vector3 vec3, double radius)
	{
		return checkObjectVec(camera, vec3, radius, radius);
	}
	
	/**
	 * 座標の中にマウスカーソルがあるか調べる
	 * @param vec3 ボタンやオブジェクトの座標
	 * @param radiusX X軸の半径
	 * @param radiusY Y軸の半径
	 * @return bool 
	 */
	public bool checkObjectVec(Camera camera, Vector3 vec3, double radiusX, double radiusY)
	{
		bool isHit = false;
		
		// Only x and y are compared; z is ignored.
		Vector3 vec3Pos = Singleton<InputDeviceManager>.getInstance().getInputScreenPos(camera);
		Vector3 vec3Target = vec3;
		
		if ((vec3Target.x - radiusX) <= vec3Pos.x && (vec3Target.x + radiusX) >= vec3Pos.x)
		{
			if ((vec3Target.y - radiusY) <= vec3Pos.y && (vec3Target.y + radiusY) >= vec3Pos.y)
			{
				isHit = true;
			}
		}
		
		return isHit;
	}
}
