using System.Collections.Generic;
using UnityEngine;

// Класс главного объекта мира
public class MainObject : MonoBehaviour 
{

	// Вызов функции во время старта перед Update
	void Start () {
	  
	}
	
	// Вызов функции каждый кадр
	void Update () {
      
    }

	// Изменить позицию по X
    public void setPosX(float posX, int coordSystem = 0)
    {
        // coordSystem 0 means world space, and any other value means local space. The same applies
        // to every accessor below.
        if(coordSystem == 0) transform.position = new Vector3(posX, transform.position.y, transform.position.z);
        else transform.localPosition = new Vector3(posX, transform.localPosition.y, transform.localPosition.z);
    }
	// Изменить позицию по Y
	public void setPosY(float posY, int coordSystem = 0)
    {
        if(coordSystem == 0) transform.position = new Vector3(transform.position.x, posY, transform.position.z);
        else transform.localPosition = new Vector3(transform.localPosition.x, posY, transform.localPosition.z);
    }
	// Изменить позицию по Z
	public void setPosZ(float posZ, int coordSystem = 0)
    {
        if(coordSystem == 0) transform.position = new Vector3(transform.position.x, transform.position.y, posZ);
        else transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, posZ);
    }

	// Получить позицию по X
	public float getPosX(int coordSystem = 0)
    {
        if(coordSystem == 0) return transform.position.x;
        else return transform.localPosition.x;
    }
	// Получить позицию по Y
	public float getPosY(int coordSystem = 0)
    {
        if(coordSystem == 0) return transform.position.y;
        else return transform.localPosition.y;
    }
	// Получить позицию по Z
	public float getPosZ(int coordSystem = 0)
    {
        if(coordSystem == 0) return transform.position.z;
        else return transform.localPosition.z;
    }

	// Изменить угол поворота по Y
	public void SetRotY(float rotY, int coordSystem = 0)
    {
        // Only yaw is replaced. X and Z are read back as euler angles and written again.
        if(coordSystem == 0) transform.eulerAngles = new Vector3(transform.eulerAngles.x, rotY, transform.eulerAngles.z);
        else transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, rotY, transform.localEulerAngles.z);
    }

	// Возвращает массив объектов коллайдера которые коллизятся с объектом
	public List<Transform> GetObjectHitObjects(Transform thisTransform, Vector3 radius)
	{
        // OverlapBox takes half extents, so the box spans twice radius on each axis around
        // thisTransform.
        Collider[] colliders = Physics.OverlapBox(thisTransform.position, radius);
		// Returns null when nothing overlaps, but an empty list when only thisTransform itself
		// overlaps. Callers must handle both.
		if (colliders.Length == 0) return null;
		List<Transform> toReturn = new List<Transform>(colliders.Length);
		foreach(Collider col in colliders)
		{
			// Only a collider on thisTransform itself is excluded. Children's colliders are still
			// returned.
			if(col.gameObject.transform != thisTransform)
				toReturn.Add(col.transform);
		}
		return toReturn;
	}
}
