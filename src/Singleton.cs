using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance;
	
	/// <summary>
	/// Returns the instance of this singleton.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (instance == null) 
			{
				// Found on first use and then cached; if no T is in the scene, this returns null.
				instance = (T)FindObjectOfType(typeof(T));
			}
			
			return instance;
		}
	}
}
